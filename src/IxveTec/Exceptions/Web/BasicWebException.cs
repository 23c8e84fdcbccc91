/*
 * Base exception for web service errors, carrying an HTTP status code, a description, a type name
 * and any server error items.
 */
using System;
using System.Collections.Generic;
using System.Net;
using IxveTec.Models.Web.NormeviaWebService.V2.Responses;

namespace IxveTec.Exceptions.Web
{
	public class BasicWebException : Exception
	{
        // Текст сообщения о ошибке
		public string Description { get; set; }

        // Тип ошибки
        public string Type { get; set; }

        // Код ошибки
        public HttpStatusCode Code { get; set; }

        public List<ControllerCommonJsonErrorItem> WebServerErrors { get; set; }


		/// <summary>
		/// Sets Type to the runtime class name, so a subclass reports its own name.
		/// </summary>
		public BasicWebException(string text) : base(text)
		{
		    this.Type = this.GetType().Name;
		}

        /// <summary>
        /// Copies Description and records the source exception's class name as Type.
        /// </summary>
        public BasicWebException(BasicWebException e)
        {
            Description = e.Description;
            Type = e.GetType().Name;
        }

        /// <summary>
        /// The status-specific subclasses use this constructor; here Type stays null.
        /// </summary>
        public BasicWebException(HttpStatusCode code, string text, string description = null)
            : base(text)
        {
            Code = code;
            Description = description;
        }
	}
}
