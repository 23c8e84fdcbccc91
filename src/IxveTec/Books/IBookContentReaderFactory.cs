/*
 * Factory that builds an IBookContentReader for a given course id.
 */
using System.Net.Http;
using Newtonsoft.Json;
using IxveTec.Models.Data;

namespace IxveTec.Books
{
    public interface IBookContentReaderFactory
    {
        IBookContentReader CreateReader(string courseId);
    }
}
