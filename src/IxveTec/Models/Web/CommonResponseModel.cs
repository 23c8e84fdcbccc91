using Newtonsoft.Json;
using IxveTec.Exceptions.Web;
using System;
using System.Linq;

namespace IxveTec.Models.Web
{
    public class CommonResponseModel<T>
    {
        [JsonProperty("data")]
        public T Data { get; set; }

        [JsonProperty("result")]
        public string Result { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }

        public void ThrowIfError()
        {
            if (Error != null)
            {
                // Without a matching exception type the plain error text is thrown.
                Exception selectedException = new Exception(Error);

                // looking for exception class with name equal to 'Result' field
                // Only assemblies that can hold a subclass (this one and those referencing it) are
                // searched: reading the types of every loaded assembly crashes Mono on some (ZstdSharp).
                var ownAssembly = typeof(BasicWebException).Assembly;
                var resultTypeName = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a == ownAssembly || a.GetReferencedAssemblies().Any(r => r.Name == ownAssembly.GetName().Name))
                    .SelectMany(s => s.GetTypes())
                    .Where(p => 
                        typeof(BasicWebException).IsAssignableFrom(p) && (p.Name.ToLower() == Result?.ToLower())
                    ).FirstOrDefault();

                if (resultTypeName != null)
                {
                    // The matched type needs a public parameterless constructor, otherwise
                    // GetConstructor returns null.
                    var typeInstance = (BasicWebException)resultTypeName
                     .GetConstructor(new Type[] { })
                     .Invoke(new object[] { });

                    typeInstance.Description = Error;
                    selectedException = typeInstance;
                }

                throw selectedException;
            }
        }
    }
}
