/*
 * Response shape listing current application versions, each with an id, a System.Version value and
 * a download path.
 */
using System;

namespace IxveTec.Models.Web
{
    public class AppNewsResponseModel
    {
        public AppNewsVersionsListItem[] CurrentAppVersions { get; set; }
    }

    public class AppNewsVersionsListItem
    {
        public string Id { get; set; }
        public Version Version { get; set; }
        public string DownloadPath { get; set; }
    }
}
