using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The sign of one expansion on the board, made by BoardExpansionFeature; the app's sign
    /// component derives from it and acts on the player's taps.
    /// </summary>
    public class ExpansionSign : MonoBehaviour
    {
        public BoardExpansionFeature Feature { get; private set; }
        public IExpansionMessage Expansion { get; private set; }

        public void Configure(BoardExpansionFeature feature, IExpansionMessage expansion)
        {
            Feature = feature;
            Expansion = expansion;
        }
    }
}
