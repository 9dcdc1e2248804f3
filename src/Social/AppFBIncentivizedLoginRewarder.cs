/*
 * While the component is alive, it listens for the server confirming a Facebook login and presents
 * the login reward dialog immediately if FacebookHelper says the incentive should be awarded.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Social
{
public class AppFBIncentivizedLoginRewarder : MonoBehaviour
{
    void Awake()
    {
        FBLoginLinker.OnServerFBLoginSuccess += HandleOnServerFBLoginSuccess;
    }

    void OnDestroy()
    {
        FBLoginLinker.OnServerFBLoginSuccess -= HandleOnServerFBLoginSuccess;
    }
    
    public void HandleOnServerFBLoginSuccess(string[] appRequestIds)
    {
        if (FacebookHelper.Instance.ShouldAwardLoginIncentive())
        {
            FBLoginRewardViewController.Present(new FBLoginRewardViewController(), ViewPresentation.Immediate);
        }
    }
}
}
