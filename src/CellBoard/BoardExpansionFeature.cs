/*
 * Keeps sign objects in step with the player's expansions. Setting Model subscribes RefreshSigns
 * to the model's change event and runs it once. Each refresh destroys this feature's signs and
 * makes new ones from the static expansion list. Signs sit in a static list shared by every
 * instance, so GetAnyActiveExpansionSign can find one from anywhere. Each instance clears only the
 * signs parented under itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// Shows a sign (the "ExpansionSign" prefab, an ExpansionSign) on each expansion block the
    /// player may take now or is building (kBlockSize squares a block), kept up to date with the
    /// player's expansion records. The start gives it its model.
    /// </summary>
    public class BoardExpansionFeature : MonoBehaviour
    {
        private const int kBlockSize = 8;

        private static readonly List<GameObject> s_signs = new List<GameObject>();
        private BoardExpansionFeatureModel _model;

        public BoardExpansionFeatureModel Model
        {
            get { return _model; }
            set
            {
                // Unsubscribing from the previous model first keeps that model's later changes
                // from refreshing this feature after a swap.
                if (_model != null)
                {
                    _model.UserExpansionsChanged -= RefreshSigns;
                }
                _model = value;
                _model.UserExpansionsChanged += RefreshSigns;
                RefreshSigns();
            }
        }

        public static GameObject GetAnyActiveExpansionSign()
        {
            foreach (GameObject sign in s_signs)
            {
                if (sign != null && sign.activeInHierarchy)
                {
                    return sign;
                }
            }
            return null;
        }

        private void OnDestroy()
        {
            ClearSigns();
            if (_model != null)
            {
                _model.UserExpansionsChanged -= RefreshSigns;
            }
        }

        public void RefreshSigns()
        {
            ClearSigns();
            if (BoardExpansionFeatureModel.ExpansionListModel == null)
            {
                return;
            }
            foreach (IExpansionMessage expansion in BoardExpansionFeatureModel.ExpansionListModel.AllExpansions)
            {
                ExpansionMessage block = expansion.BaseExpansion;
                UserExpansionMessage userExpansion = _model.UserExpansion(block.expansionId);
                // A block gets a sign when the player could start it now, or has started it and
                // not finished it. Finished blocks get none.
                if (_model.IsAdjacentExpansion(expansion) || (userExpansion != null && !userExpansion.IsComplete))
                {
                    GameObject sign = Instantiate(Resources.Load<GameObject>("ExpansionSign"), transform);
                    sign.name = "Expansion Sign " + block.expansionId;
                    sign.GetComponent<ExpansionSign>().Configure(this, expansion);
                    // Block coordinates count in blocks, so block (2, −1) sits at local position
                    // (16, 0, −8).
                    sign.transform.localPosition = new Vector3(block.ServerX * kBlockSize, 0f, block.ServerZ * kBlockSize);
                    s_signs.Add(sign);
                }
            }
        }

        private void ClearSigns()
        {
            foreach (GameObject sign in s_signs)
            {
                if (sign != null && sign.transform.parent == transform)
                {
                    Destroy(sign);
                }
            }
            // Destroy takes effect later in the frame, so this feature's signs are not yet null
            // here. The parent check drops them from the static list anyway, while other
            // instances' signs stay.
            s_signs.RemoveAll(sign => sign == null || sign.transform.parent == transform);
        }
    }
}
