/*
 * Facebook login failure view: Configure stores the controller, and the close button calls its
 * CloseDialog, so Configure must run first.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Social
{
public class FBLoginFailureView : MonoBehaviour, IConfigurable<FBLoginFailureViewController>
{
    FBLoginFailureViewController _controller;

    public FBLoginFailureView()
    {
    }

    public void Configure(FBLoginFailureViewController controller)
    {
        _controller = controller;
    }

    public void OnClosePressed()
    {
        _controller.CloseDialog();
    }
}
}
