/*
 * Shared HTTP string constants: the Content-Type header name and the JSON MIME type.
 */
using IxveTec.Models.Web.NormeviaWebService.V1;

namespace IxveTec.Models.Web
{
    public static class WebConsts
    {
        public const string HTTP_HEADER_CONTENT_TYPE = "Content-Type";

        public const string MIME_TYPE_JSON = "application/json";
    }
}
