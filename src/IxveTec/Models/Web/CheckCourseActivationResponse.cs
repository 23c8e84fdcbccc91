/*
 * JSON response carrying when a course was activated and an integer activation period.
 */
using Newtonsoft.Json;
using System;

namespace IxveTec.Models.Web
{
    public class CheckCourseActivationResponse
    {
        [JsonProperty("activatedOn")]
        public DateTime ActivatedOn { get; set; }

        [JsonProperty("activationPeriod")]
        public int ActivationPeriod { get; set; }
    }
}
