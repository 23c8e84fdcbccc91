using System.Collections.Generic;
using System.Threading.Tasks;
using IxveTec.Models.Data;
using IxveTec.Models.Database.AppDatabase;

namespace IxveTec.Repositories
{
    /// <summary>
    /// CRUD over the briefcase table, keyed by integer id.
    /// </summary>
    public interface IBriefcaseRepository
    {
        List<BriefcaseTable> GetAll();

        BriefcaseTable FindById(int id);

        void Add(BriefcaseTable item);

        void AddRange(List<BriefcaseTable> list);

        void RemoveById(int id);

        void RemoveAll();

        /// <summary>
        /// Сохранение состояни флага доступности курса в базе (
        /// </summary>
        /// <param name="item"></param>
        /// <param name="enabled"></param>
        /// <returns></returns>
        Task SetItemAsync(BriefcaseTable item, bool enabled);
    }
}
