/*
 * A protobuf grocer sub-message holding a grocer type code, stock cap, display order and minimum
 * expansion count. It also holds strings for the grocer's thumbnails, locked-state message and
 * guide. Private fields carry SerializeField so Unity can also serialize them, and every value is
 * read-only through a property.
 */
using UnityEngine;
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
[ProtoContract, Serializable]
public class GrocerItemMessage : ProtobufMessage
{
    [ProtoMember(1, Name = "grocerType")]
    [SerializeField]
    private int _grocerType;

    [ProtoMember(2, Name = "maxStock")]
    [SerializeField]
    private int _maxStock;

    [ProtoMember(3, Name = "displayOrder")]
    [SerializeField]
    private int _displayOrder;

    [ProtoMember(4, Name = "minExpansionCount")]
    [SerializeField]
    private int _minExpansionCount;

    [ProtoMember(5, Name = "npcThumbnail")]
    [SerializeField]
    private string _npcThumbnail;

    [ProtoMember(6, Name = "lockedMessageHeader")]
    [SerializeField]
    private string _lockedMessageHeader;

    [ProtoMember(7, Name = "lockedMessageDescription")]
    [SerializeField]
    private string _lockedMessageDescription;

    [ProtoMember(8, Name = "guideName")]
    [SerializeField]
    private string _guideName;

    [ProtoMember(9, Name = "guideJob")]
    [SerializeField]
    private string _guideJob;
    
    [ProtoMember(10, Name = "headerThumbnail")]
    [SerializeField]
    private string _headerThumbnail;

    public GrocerItemMessage() {}

    /// <summary>
    /// IsGrocerItemOfType compares this by equality, while GetIngredientsForGrocer ANDs the same
    /// kind of value with ingredient masks.
    /// </summary>
    public int GrocerType { get { return _grocerType; } }
    public int MaxStock { get { return _maxStock; } }
    public int DisplayOrder { get { return _displayOrder; } }
	public int MinExpansionCount { get { return _minExpansionCount; } }
    public string NpcThumbnail { get { return _npcThumbnail; } }
    public string LockedMessageHeader { get { return _lockedMessageHeader; } }
    public string LockedMessageDescription { get { return _lockedMessageDescription; } }
    public string GuideName { get { return _guideName; } }
    public string GuideJob { get { return _guideJob; } }
    public string HeaderThumbnail { get { return _headerThumbnail; } }

	/// <summary>
	/// Appends _thumb.png to the base name, so "baker" gives "baker_thumb.png". A null NpcThumbnail
	/// yields "_thumb.png" because string.Format renders null as empty.
	/// </summary>
	public string NpcThumbFileName{ get {
		return string.Format ("{0}_thumb.png", NpcThumbnail);
	}}
	/// <summary>
	/// Same pattern with the _full.png suffix.
	/// </summary>
	public string NpcFullFileName{ get {
		return string.Format ("{0}_full.png", NpcThumbnail);
	}}
}
}
