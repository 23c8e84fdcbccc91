/*
 * Holds a user's id, name and diary entries; the constructor sets empty strings and an empty list
 * so none of them starts out null.
 */
using IxveTec.Models.Data;
using System.Collections.Generic;

namespace IxveTec.Models.UI
{
    public class DiaryModel
    {
        public string UserId { get; set; }
        public string UserName { get; set; }
        public List<DiaryListItem> DiaryItems { get; set; }

        public DiaryModel()
        {
            UserName = "";
            UserId = "";
            DiaryItems = new List<DiaryListItem>();
        }
    }
}
