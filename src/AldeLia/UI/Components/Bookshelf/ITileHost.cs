using IxveTec.Models.UI;

namespace AldeLia.UI.Components.Bookshelf
{
    /// <summary>
    /// Holds the book tiles of a shelf.
    /// </summary>
    public interface ITileHost
    {
    }

    /// <summary>
    /// One book tile; the host sets its availability.
    /// </summary>
    public interface ITileItem
    {
        BookshelfListItem.AvailabilityStatus Status { get; set; }
    }
}
