using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;

namespace Belsavel.Items
{
    /// <summary>
    /// The parts something needs (a build, an upgrade, a recipe, an expansion): whether any are
    /// missing, their gem cost, buying them all, and spending them.
    /// </summary>
    public class ConstructablePartList : IEnumerable<ConstructablePart>
    {
        private readonly List<ConstructablePart> _parts = new List<ConstructablePart>();

        public int Count
        {
            get { return _parts.Count; }
        }

        public ConstructablePart this[int index]
        {
            get { return _parts[index]; }
        }

        public void Clear()
        {
            _parts.Clear();
        }

        public void Add(ConstructablePart part)
        {
            _parts.Add(part);
        }

        public void AppendPart(int itemId, int target, int progress)
        {
            _parts.Add(new ConstructablePart(itemId, target, progress));
        }

        /// <summary>Adds the item's parts from its data (none when it lists none).</summary>
        public void AppendParts(List<ItemMessage> parts)
        {
            if (parts == null)
            {
                return;
            }
            foreach (ItemMessage part in parts)
            {
                AppendPart(part.itemId, part.Quantity, 0);
            }
        }

        public void AppendCurrencyPart(CurrencyManager.CurrencyType type, int amount, int progress = 0)
        {
            _parts.Add(new ConstructablePart(type, amount, progress));
        }

        public IEnumerable<ConstructablePart> GetMissingParts()
        {
            return _parts.Where(part => part.Missing > 0).ToList();
        }

        /// <summary>The index of the item's part, or -1.</summary>
        public int IndexOfPart(int itemId)
        {
            return _parts.FindIndex(part => !part.IsCurrencyPart && part.PartId == itemId);
        }

        public bool NeedsParts
        {
            get { return _parts.Any(part => part.Missing > 0); }
        }

        /// <summary>True when no item is needed, only currency.</summary>
        public bool NeedsOnlyCurrency
        {
            get { return _parts.All(part => part.IsCurrencyPart); }
        }

        public bool AllPartsUnlocked
        {
            get { return _parts.All(part => part.IsUnlocked); }
        }

        /// <summary>Gems to buy every missing part.</summary>
        public int BuyAllCost
        {
            get { return _parts.Sum(part => part.BuyNowFavorCost); }
        }

        public void GrantAll()
        {
            foreach (ConstructablePart part in _parts)
            {
                part.GrantAll();
            }
        }

        /// <summary>Uses up every part; false and nothing spent when any is missing.</summary>
        public bool SpendAll()
        {
            if (NeedsParts)
            {
                return false;
            }
            bool spent = true;
            foreach (ConstructablePart part in _parts)
            {
                spent &= part.Spend();
            }
            return spent;
        }

        /// <summary>The event telling the server which missing items were bought for the target.</summary>
        public IChangeEvent CreateBuyAllItemsChangeEventMessage(int source, int targetItemId)
        {
            BuyAllItemsChangeEventMessage message = new BuyAllItemsChangeEventMessage(source);
            message.targetItemId = targetItemId;
            foreach (ConstructablePart part in _parts)
            {
                foreach (ItemMessage item in part.PurchaseItemList)
                {
                    message.itemIds.Add(item.itemId);
                    message.quantities.Add(item.Quantity);
                }
            }
            return message;
        }

        public IEnumerator<ConstructablePart> GetEnumerator()
        {
            return _parts.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
