/*
 * Represents one book archive on disk and reads its configuration JSON and its OPF package
 * document out of it on demand. Each text getter opens the archive through the compression factory
 * with the configured password, reads one entry and caches the string; Config and Content then
 * parse those strings and cache the parsed objects. ContentOpfText depends on Config, because the
 * OPF entry name is Config.Index, so loading runs from config text to config, then to OPF text and
 * content. Failures become null rather than exceptions and are not cached, so the next access
 * retries. The lookup methods map OPF manifest hrefs or ids to spine positions, returning -1 or an
 * empty string when nothing matches.
 */
using Newtonsoft.Json;
using IxveTec.Configuration;
using IxveTec.Models.Web;
using IxveTec.Providers;
using IxveTec.Services.Compression;
using IxveTec.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace IxveTec.Models.Data {
  public class BookStorageItem {

    /// <summary>
    /// Lazy caches: null means either not loaded yet or the last load failed.
    /// </summary>
    [JsonIgnore]
    private string _configJsonText = null;
    [JsonIgnore]
    private string _contentOpfText = null;
    [JsonIgnore]
    private BookStorageItemConfig _config = null;
    [JsonIgnore]
    private BookStorageItemContentOpf _content = null;
    /// <summary>
    /// Both set only by the constructor and used on every archive read.
    /// </summary>
    [JsonIgnore]
    private ICompressionFactory CompressionFactory;
    [JsonIgnore]
    private IAppConfiguration AppConfig;


    /// <summary>
    /// Opens the archive afresh on each call, reads the entry named by key as text, and disposes
    /// the reader and the archive. Any exception from opening the archive or the entry is swallowed
    /// and null is returned.
    /// </summary>
    private string GetTextItem(string key) {
      try {
        using (var archiveReader = this.CompressionFactory.OpenArchive(this.FileSystemItem, this.AppConfig.BookContentPassword)) {
          using (var textReader = new StreamReader(archiveReader.OpenItemStream(key))) {
            return textReader.ReadToEnd();
          }
        }
      } catch (Exception) {
        return null;
      }
    }

    public BookStorageItem(long archiveLength, FileSystemStorageItem fileSystemItem, ICompressionFactory compressionFactory, IAppConfiguration appConfiguration) {
      this.ArchiveLength = archiveLength;
      this.FileSystemItem = fileSystemItem;
      this.CompressionFactory = compressionFactory;
      this.AppConfig = appConfiguration;
    }

    /// <summary>
    /// Caches the text of the entry named by AppConfig.BookConfigurationFileName. Because this
    /// property has no JsonIgnore, serializing the object with Newtonsoft reads the archive.
    /// </summary>
    public string ConfigJsonText {
      get {
        return this._configJsonText = this._configJsonText ?? GetTextItem(this.AppConfig.BookConfigurationFileName);
      }
    }
    /// <summary>
    /// Requires a non-null Config, since the entry name comes from Config.Index.
    /// </summary>
    public string ContentOpfText {
      get {
        return this._contentOpfText = this._contentOpfText ?? GetTextItem(string.Format(Config.Index));
      }
    }

    /// <summary>
    /// Parses ConfigJsonText once and caches it. Any exception yields null without caching, so
    /// later accesses retry. This includes a null text, which JsonConvert rejects.
    /// </summary>
    [JsonIgnore]
    public BookStorageItemConfig Config {
      get {
        try {
          if( this._config == null ) {
            this._config = BookStorageItemConfig.FromJson(this.ConfigJsonText);
          }
          return this._config;
        } catch (Exception) {
          return null;
        }
      }
    }
    /// <summary>
    /// Parses ContentOpfText and caches the result. A missing Config, a missing entry (LoadXml
    /// rejects null), malformed XML or a missing title all end here as null.
    /// </summary>
    [JsonIgnore]
    public BookStorageItemContentOpf Content {
      get {
        try {
          if( this._content == null ) {
            this._content = BookStorageItemContentOpf.FromXml(this.ContentOpfText);
          }
          return this._content;
        } catch (Exception) {
          return null;
        }
      }
    }

    public long ArchiveLength { get; private set; }

    public FileSystemStorageItem FileSystemItem { get; private set; }

    /// <summary>
    /// Matches the href after lowercasing and normalizing both sides, then returns the position of
    /// the first spine entry whose idref equals that item's Id exactly. Example: itemName
    /// "Text/Ch1.xhtml", manifest item {Id "ch1", Href "text/ch1.xhtml"} and spine ["cover", "ch1"]
    /// give 1. It returns -1 when content is unavailable, no href matches or the item is not in the
    /// spine.
    /// </summary>
    public int GetSpineIndexByHref( string itemName ) {
      if( this.Content == null || this.Content.SpineItems == null || this.Content.ManifestItems == null) {
        return -1;
      }
      var manifestItem = this.Content.ManifestItems.Find(x => TextFormatHelper.NormalizePathString(x.Href.ToLower()) == TextFormatHelper.NormalizePathString( itemName.ToLower() ) );
      if(manifestItem == null) {
        return -1;
      }
      return this.Content.SpineItems.FindIndex(x => x.idref == manifestItem.Id);
    }

    /// <summary>
    /// This is the same lookup keyed by manifest id. The spine is searched with the manifest's own
    /// Id, so itemId "CH1" finds manifest id "ch1" and then the spine idref "ch1".
    /// </summary>
    public int GetSpineIndexByItemId(string itemId) {
      if (this.Content == null || this.Content.SpineItems == null || this.Content.ManifestItems == null) {
        return -1;
      }
      var manifestItem = this.Content.ManifestItems.Find(x => TextFormatHelper.NormalizePathString(x.Id.ToLower()) == TextFormatHelper.NormalizePathString(itemId.ToLower()));
      if (manifestItem == null) {
        return -1;
      }
      return this.Content.SpineItems.FindIndex(x => x.idref == manifestItem.Id);
    }

    /// <summary>
    /// The id is matched case-insensitively without path normalization. Callers get "" rather than
    /// null when content is unavailable or no id matches.
    /// </summary>
    public string GetManifestItemHref( string manifestItemId ) {
      if (this.Content == null || this.Content.SpineItems == null || this.Content.ManifestItems == null) {
        return "";
      }
      var manifestItem = this.Content.ManifestItems.Find(x => x.Id.ToLower() == manifestItemId.ToLower());
      if(manifestItem == null) {
        return "";
      }
      return manifestItem.Href;
    }
  }



  /// <summary>
  /// Shape of the configuration JSON behind BookStorageItem.Config; Index names the archive entry
  /// holding the OPF document.
  /// </summary>
  public class BookStorageItemConfig {
    public string Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Author { get; set; }
    public string Cover { get; set; }
    public string Version { get; set; }
    public string CourseId { get; set; }
    public string Type { get; set; }
    public string Index { get; set; }
    public string FormatVersion { get; set; }
    public string CreatedOn { get; set; }
    public List<ConfigContentMapItem> ContentMap { get; set; }
    public ConfigContentLicense License { get; set; }

    /// <summary>
    /// Newtonsoft matches JSON keys to these property names case-insensitively.
    /// </summary>
    public static BookStorageItemConfig FromJson( string text ) {
      return JsonConvert.DeserializeObject<BookStorageItemConfig>(text);
    }
  }

  public class BookStorageItemContentOpf {

    public string XmlText { get; set; }
    public List<ManifestItem> ManifestItems { get; set; }
    public List<SpineItem> SpineItems { get; set; }
    public string Title { get; set; }
    
    public class ManifestItem {
      public string Id { get; set; }
      public string Href { get; set; }
      public string MediaType { get; set; }
      public string Properties { get; set; }
      public string Title { get; set; }
    }

    public class SpineItem { 
      public string idref { get; set; }
    }

    /// <summary>
    /// The local-name() paths match the package, manifest, spine and metadata elements whatever
    /// namespace they carry. GetAttribute gives "" for a missing attribute, so the item fields are
    /// never null. Malformed XML, or metadata without a child named exactly dc:title, throws out of
    /// this method.
    /// </summary>
    public static BookStorageItemContentOpf FromXml( string txt ) {
      var returnValue = new BookStorageItemContentOpf();

      returnValue.ManifestItems = new List<ManifestItem>();
      returnValue.SpineItems = new List<SpineItem>();

      returnValue.XmlText = txt;
      var xmlDoc = new XmlDocument();
      // A null resolver stops loading from fetching external DTDs or entities.
      xmlDoc.XmlResolver = null;
      xmlDoc.LoadXml(returnValue.XmlText);

      foreach (XmlElement itemElement in xmlDoc.SelectNodes("/*[local-name() = 'package']/*[local-name() = 'manifest']/*")) {
        returnValue.ManifestItems.Add(new ManifestItem() {
          Id = itemElement.GetAttribute("id"),
          Href = itemElement.GetAttribute("href"),
          MediaType = itemElement.GetAttribute("media-type"),
          Properties = itemElement.GetAttribute("properties"),
          Title = ""
        });
      }
      foreach(XmlElement itemElement in xmlDoc.SelectNodes("/*[local-name() = 'package']/*[local-name() = 'spine']/*")) {
        returnValue.SpineItems.Add(new SpineItem() {
          idref = itemElement.GetAttribute("idref")
        });
      }

      XmlNode metaData = xmlDoc.SelectSingleNode("/*[local-name() = 'package']/*[local-name() = 'metadata']");
      // The indexer matches the qualified name literally, so a title with another prefix or no
      // prefix is not found.
      returnValue.Title = metaData["dc:title"].InnerText;
      return returnValue;
    }
  }

  public class BookExtraData {

    public string Name { get; set; }
    public string Author { get; set; }
    public string CourseId { get; set; }

    /// <summary>
    /// Последняя открытая страница (по ссылке)
    /// </summary>
    public string LastPage { get; set; }
    /// <summary>
    /// Последняя открытая страница (по индексу в spine)
    /// </summary>
    public int LastPageIndex { get; set; }
    /// <summary>
    /// Последнее положение вертикального скролла
    /// </summary>
    public int VerticallScroll { get; set; }
    /// <summary>
    /// Дата первого просмотра книги.
    /// null - то дата первого просмотра не известна и ее можно записать
    /// </summary>
    public DateTime? FirstOpenedDate { get; set; }
    /// <summary>
    /// Дата первой активации книги
    /// </summary>
    public DateTime? ActivationTime { get; set; }

    public string EpubId { get; set; }
  }

  public class BookmarkCollectionItem {
    public string EntryId { get; set; }
    public string UserId { get; set; }
    public string CourseId { get; set; }
    public string Name { get; set; }
    public string Author { get; set; }
    public string CommentText { get; set; }
    public string PageTitle { get; set; }
    public string PageUrl { get; set; }
    public int VerticalScroll { get; set; }
  }

  /// <summary>
  /// Starts with an empty UserId and an empty list, so a new instance has no null members.
  /// </summary>
  public class UserPersonalData {
    public string UserId { get; set; }
    public List<BriefcaseCourseListItem> BriefcaseCourseList { get; set; }
    public UserPersonalData() {
      UserId = "";
      BriefcaseCourseList = new List<BriefcaseCourseListItem>();
    }
  }

  public class BriefcaseCourseListItem {
    public string CourseId { get; set; }
    public DateTime AddedOn { get; set; }
    /// <summary>
    /// AddedOn takes the local clock time at construction, not UTC.
    /// </summary>
    public BriefcaseCourseListItem(string courseId) {
      this.CourseId = courseId;
      this.AddedOn = DateTime.Now;
    }
  }

  public class DiaryTaskListItem {
    public string Id { get; set; }
    public string Name { get; set; }
    public string Mark { get; set; }
    public string ContentFileId { get; set; }
    public string EpubId { get; set; }
  }

  public class DiaryListItem {
    public string CourseId { get; set; }
    public DateTime Date { get; set; }
    public string SubjectName { get; set; }
    public List<DiaryTaskListItem> TaskList { get; set; }
    public string Comment { get; set; }
    public string LessonMark { get; set; }
  }

  public class ConfigTaskMapItem {
    public string ContentId { get; set; }
    public int SpineIndex { get; set; }
    public List<string> TasksInPage { get; set; }
  }

  /// <summary>
  /// SpineIndex starts at -1, the same value the BookStorageItem spine lookups return when nothing
  /// matches.
  /// </summary>
  public class PrepareContentData {
    public string CourseId = "";
    public string BookmarkId = "";
    public int SpineIndex = -1;
    public string TargetDataTestId = "";
    public string ContentFileId = "";
    public string EpubId = "";

  }
}
