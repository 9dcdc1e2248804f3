using System.Collections.Generic;
using System.Linq;
using Belsavel.CellBoard;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Where cooked dishes go: the board's counters (each registers itself), which of them hold
    /// food and which are free, and the shown model of a dish on a cell.
    /// </summary>
    public class CookingProductManager : Singleton<CookingProductManager>
    {
        private readonly List<CounterCellBehaviour> _counters = new List<CounterCellBehaviour>();

        public void AddCounter(CounterCellBehaviour counter)
        {
            _counters.Add(counter);
        }

        public void RemoveCounter(CounterCellBehaviour counter)
        {
            _counters.Remove(counter);
        }

        public IEnumerable<CounterCellBehaviour> CountersWithFood()
        {
            return _counters.Where(c => c.TotalOrderQuantity > 0).ToArray();
        }

        /// <summary>The first built counter on the board without food; null when there is none.</summary>
        public CounterCellBehaviour FreeCounter()
        {
            return _counters.FirstOrDefault(c => c.IsReady && c.TotalOrderQuantity == 0);
        }

        /// <summary>The recipe that cooks the item; null when none does.</summary>
        public static AppCraftMessage CraftMaking(int itemId)
        {
            return AppCraftList.Instance.Crafts.FirstOrDefault(c => c.ProductItemId == itemId);
        }

        /// <summary>Makes the item's model on the cell's food anchor (its TransformHolder, else its pivot).</summary>
        public static GameObject ShowFood(MonoBehaviour cellBehaviour, int itemId)
        {
            Transform anchor = TransformHolder.GetTransformReference(cellBehaviour.gameObject);
            Cell cell = cellBehaviour.GetComponent<Cell>();
            if (anchor == null)
            {
                anchor = cell != null && cell.pivot != null ? cell.pivot : cellBehaviour.transform;
            }
            GameObject food = ItemInstantiator.MakeItem(itemId, anchor);
            food.transform.localPosition = Vector3.zero;
            return food;
        }
    }
}
