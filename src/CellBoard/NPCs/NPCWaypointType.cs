namespace Belsavel.CellBoard.NPCs
{
    /// <summary>What a waypoint is for.</summary>
    public enum NPCWaypointType
    {
        DoorEntry,
        DoorExit,
        Chair,
        Appliance,
        Counter
    }
}
