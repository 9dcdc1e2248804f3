/*
 * Hides a set of renderers while NPC navigation is paused and shows them again when it resumes.
 * Awake subscribes and OnDestroy unsubscribes. Start applies the paused state when the object
 * appears during a pause. The _renderersDisabled flag lets a mesh update apply the hidden state
 * again.
 */
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
    public class DisableRendererOnNavigationPaused : MonoBehaviour
    {
        [SerializeField]
        private Renderer[] renderers;
        
        private bool _renderersDisabled;

        private void Awake()
        {
            NPCEventManager.NPCNavigationPaused += HandleNPCNavigationPaused;
            NPCEventManager.NPCNavigationResumed += HandleNPCNavigationResumed;
            MeshBakerManager.MeshUpdated += HandleMeshUpdated;

            // Renderers not set in the inspector (null or empty) default to all child renderers.
            if (renderers == null || renderers.Length == 0)
            {
                renderers = gameObject.GetComponentsInChildren<Renderer>();
            }
        }

        private void Start()
        {
            if (NPCEventManager.IsNavigationPaused)
            {
                HandleNPCNavigationPaused();
            }
        }

        private void OnDestroy()
        {
            NPCEventManager.NPCNavigationPaused -= HandleNPCNavigationPaused;
            NPCEventManager.NPCNavigationResumed -= HandleNPCNavigationResumed;
            MeshBakerManager.MeshUpdated -= HandleMeshUpdated;
        }

        private void SetRenderersEnabled(bool enabled)
        {
            _renderersDisabled = !enabled;

            // The array is collected in Awake, so children added later are not affected.
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].enabled = enabled;
            }
        }

        private void HandleNPCNavigationPaused()
        {
            SetRenderersEnabled(false);
        }

        private void HandleNPCNavigationResumed()
        {
            SetRenderersEnabled(true);
        }

        /// <summary>
        /// While the renderers are visible, mesh updates are ignored; while they are hidden, the
        /// hidden state is applied again.
        /// </summary>
        private void HandleMeshUpdated()
        {
            if (_renderersDisabled)
            {
                SetRenderersEnabled(false);
            }
        }
    }
}
