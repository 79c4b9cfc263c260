namespace org.renlarex.useCase.events
{
    /// <summary>
    /// Passes the host's menu clicks and map mouse-downs on to the use case's subscribers.
    /// </summary>
    public class Events
    {
        /// <summary>Handles a menu click.</summary>
        public delegate void ItemClickedHandler(string ItemName, ref bool Handled);

        /// <summary>Handles a map mouse-down.</summary>
        public delegate void MapMouseDownHandler(int Button, int Shift, int x, int y, ref bool Handled);

        /// <summary>Raised on a menu click.</summary>
        public event ItemClickedHandler ItemClicked;

        /// <summary>Raised on a map mouse-down.</summary>
        public event MapMouseDownHandler MapMouseDown;

        /// <summary>Raises <see cref="ItemClicked"/>.</summary>
        public void FireItemClickedEvent(string ItemName, ref bool Handled) => this.ItemClicked?.Invoke(ItemName, ref Handled);

        /// <summary>Raises <see cref="MapMouseDown"/>.</summary>
        public void FireMapMouseDownEvent(int Button, int Shift, int x, int y, ref bool Handled) =>
            this.MapMouseDown?.Invoke(Button, Shift, x, y, ref Handled);
    }
}
