using System;
using System.Collections.Generic;
using System.Reactive;
using System.Threading.Tasks;
using IxveTec.Models.Data;
using IxveTec.Models.Data.Queries;

namespace IxveTec.Repositories
{
    /// <summary>
    /// Observable book lists. forceRefresh defaults to true, so a call reloads unless it passes
    /// false.
    /// </summary>
    public interface IBookshelfRepository
    {
        Task<List<CousesListItemModel>> GetAllItemsFromRepositoryAsync();

        IObservable<List<CousesListItemModel>> GetAll(bool forceRefresh = true);

        IObservable<List<CousesListItemModel>> Find(BookshelfRepositorySearchQuery query, bool forceRefresh = true);

        IObservable<CousesListItemModel> RemoveByCourseId(string courseId);
    }
}
