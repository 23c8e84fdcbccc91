/*
 * Course list entry with value equality. Equals and GetHashCode both use all eleven properties, so
 * two entries are equal only when every string and flag matches.
 */
using System.Collections.Generic;

namespace IxveTec.Models.Data {
  public class CousesListItemModel {
    public string BookId { get; set; }
    public string CourseId { get; set; }
    public string Name { get; set; }
    public string Author { get; set; }
    public string Description { get; set; }
    public string CoverUrl { get; set; }
    public string ArchiveUrl { get; set; }
    public string BookStoreUrl { get; set; }
    public bool IsInBookStorage { get; set; }
    public bool IsInFavorites { get; set; }
    public bool IsPlannedForDownload { get; set; }

    /// <summary>
    /// Strings compare with ordinal, case-sensitive ==, and two nulls count as equal. Null, or any
    /// object that is not a CousesListItemModel, is unequal.
    /// </summary>
    public override bool Equals(object obj) {
      if(obj == null) {
        return false;
      }
      if( obj is CousesListItemModel == false ) {
        return false;
      }
      var anotherObj = obj as CousesListItemModel;
      return this.BookId == anotherObj.BookId && this.CourseId == anotherObj.CourseId
        && this.Name == anotherObj.Name && this.Author == anotherObj.Author && this.Description == anotherObj.Description
        && this.CoverUrl == anotherObj.CoverUrl && this.ArchiveUrl == anotherObj.ArchiveUrl && this.BookStoreUrl == anotherObj.BookStoreUrl && this.IsInBookStorage == anotherObj.IsInBookStorage
        && this.IsInFavorites == anotherObj.IsInFavorites && this.IsPlannedForDownload == anotherObj.IsPlannedForDownload;
    }

    /// <summary>
    /// Folds each property into the hash in the order Equals checks them, so equal entries hash
    /// alike. Null strings contribute 0, and multiplication wraps silently in the default unchecked
    /// context. The properties are mutable, so an entry changed while it is a set member or a
    /// dictionary key can no longer be found there.
    /// </summary>
    public override int GetHashCode() {
      var hashCode = -1620043421;
      hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.BookId);
      hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.CourseId);
      hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.Name);
      hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.Author);
      hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.Description);
      hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.CoverUrl);
      hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.ArchiveUrl);
      hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.BookStoreUrl);
      hashCode = hashCode * -1521134295 + this.IsInBookStorage.GetHashCode();
      hashCode = hashCode * -1521134295 + this.IsInFavorites.GetHashCode();
      hashCode = hashCode * -1521134295 + this.IsPlannedForDownload.GetHashCode();
      return hashCode;
    }
  }
}
