namespace Belsavel.Game
{
    /// <summary>
    /// Data for the order discard confirmation view.
    /// </summary>
    public class OrderBoardDeleteConfirmConfig
    {
        public OrderBoardDeleteConfirmViewController controller;
    }
}
