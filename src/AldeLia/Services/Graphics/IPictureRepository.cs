/*
 * Stores picture data as byte arrays under string keys, with removal of one key or all.
 */
using System.Drawing;
using System.Net.Http;
using IxveTec.Services.Graphics;

namespace AldeLia.Services.Graphics
{
    public interface IPictureRepository
    {
        void Put(string key, byte[] bitmap);

        byte[] Get(string key);

        void Remove(string key);

        void Clear();
    }
}
