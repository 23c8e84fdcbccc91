/*
 * Bookshelf list entry that adds a download availability state, a briefcase flag and an optional
 * briefcase date to CousesListItemModel, and is marked obsolete.
 */
using IxveTec.Models.Data;
using System;

namespace IxveTec.Models.UI
{
    [Obsolete("Обновление от 16.08.18")]
    public class BookshelfListItem : CousesListItemModel
    {
        public AvailabilityStatus Availability { get; set; }
        public bool IsInBriefcase { get; set; }
        public DateTime? BriefCaseItemDate { get; set; }

        public enum AvailabilityStatus
        {
            readyToDownload, localFile, downloadingProgress
        }
    }
}
