/*
 * Course activation record whose validity is checked against local time.
 */
using System;

namespace IxveTec.Models.Data {
  public class DeviceActivatedCourseItem {
    public string CourseId { get; set; }
    public DateTime ActivatedOn { get; set; }
    public int ActivationPeriod { get; set; }
    public DeviceActivatedCourseItemTypes Type { get; set; }
    /// <summary>
    /// The end is inclusive: with a period of 30, the item stays valid until exactly thirty days
    /// after ActivatedOn.
    /// </summary>
    public bool IsValid() {
      return this.ActivatedOn.AddDays(this.ActivationPeriod) >= DateTime.Now;
    }
  }
}
