/*
 * Search request for the bookshelf repository: free text plus a search type, whose enum has a
 * single value, allFields.
 */
using System;

namespace IxveTec.Models.Data.Queries
{
    public class BookshelfRepositorySearchQuery
    {
        #region Properties
        public string TextQuery { get; set; }

        public BookshelfRepositorySearchQuery.SearchType Type { get; set; }
        #endregion

        #region Constructor
        public BookshelfRepositorySearchQuery(string textQuery, SearchType searchType)
        {
            TextQuery = textQuery;
            Type = searchType;
        }

        /// <summary>
        /// Leaves TextQuery null and Type at allFields, the enum's zero value.
        /// </summary>
        public BookshelfRepositorySearchQuery()
        {
        }
        #endregion

        public enum SearchType
        {
            allFields
        }
    }
}
