/*
 * Repository of BooksTableModel rows keyed by int id. It supports filtering by item source, single
 * and bulk inserts, and removal by id, by list or of all rows.
 */
using System.Collections.Generic;
using IxveTec.Models.Database.BookList;

namespace IxveTec.Repositories
{
    public interface IBookIndexRepository
    {
        List<BooksTableModel> GetAll();

        BooksTableModel FindById(int id);

        List<BooksTableModel> GetAllByItemSource(BookIndexRepositoryItemSourceEnum itemSource);

        void Add(BooksTableModel item);

        void AddRange(List<BooksTableModel> items);

        void RemoveById(int id);

        void RemoveAll();

        void RemoveRange(List<BooksTableModel> items);
    }
}
