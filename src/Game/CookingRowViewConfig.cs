/*
 * Plain data passed to CookingRowView.Configure: the collection controller and the craft for one
 * row, filled in OnSetupElement.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Belsavel.Crafting;

namespace Belsavel.Game {
public class CookingRowViewConfig {
    public CookingCollectionViewController controller;
    public AppCraftMessage craftMessage;
}
}
