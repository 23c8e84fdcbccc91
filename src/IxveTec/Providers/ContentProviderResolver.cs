/*
 * Maps each result type to the provider registered for it. GetResult<T> looks the provider up by
 * typeof(T) and asks it for a result, returning null when no provider is registered for that type.
 */
using Newtonsoft.Json;
using IxveTec.Models.Data;
using IxveTec.Providers.Content;
using IxveTec.Utils;
using IxveTec.Web;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace IxveTec.Providers
{
    public class ContentProviderResolver : IContentProviderResolver
    {
        private IWebApiMoodle WebApi;
        private Dictionary<Type, Object> Map; 

        public ContentProviderResolver(IxveTec.Web.IWebApiMoodle webApi)
        {
            this.WebApi = webApi;
            this.Map = new Dictionary<Type,Object>();
        }

        public T GetResult<T>(IContentProviderParameters param) where T : class
        {
            if (!this.Map.ContainsKey(typeof(T))) { return null; }
            return ((IContentProvider<T>)this.Map[typeof(T)]).GetResult(param);
        }

        public T GetResult<T>() where T : class {
            return this.GetResult<T>(null);
        }

        public void RegisterProvider<M>(IContentProvider<M> provider)
        {
            // Dictionary.Add throws ArgumentException when a provider for the same type is already
            // registered.
            this.Map.Add( typeof(M), provider);
        }

    }
}
