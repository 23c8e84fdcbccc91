// Stand-in for the TinyIoC container (the library is not served here). Written from its callers
// in this program: Current, Register<I,T>(), Register<T>(), Register<T>(instance), AsSingleton(),
// AsMultiInstance() and Resolve<T>() with constructor injection. It builds in with IxveTec and uses
// SafeDictionary and the reflection helpers of src/System/Reflection/TypeExtender.cs.
using System;
using System.Linq;
using System.Reflection;

namespace TinyIoC
{
    public sealed class TinyIoCResolutionException : Exception
    {
        public TinyIoCResolutionException(Type type, Exception innerException = null)
            : base("Unable to resolve type: " + type.FullName, innerException)
        {
        }
    }

    public sealed class TinyIoCContainer
    {
        public sealed class RegisterOptions
        {
            private readonly Registration Item;

            internal RegisterOptions(Registration item)
            {
                Item = item;
            }

            public RegisterOptions AsSingleton()
            {
                Item.IsSingleton = true;
                return this;
            }

            public RegisterOptions AsMultiInstance()
            {
                Item.IsSingleton = false;
                Item.Instance = null;
                return this;
            }
        }

        internal sealed class Registration
        {
            public Type ImplementationType;
            public bool IsSingleton;
            public object Instance;
        }

        private readonly SafeDictionary<Type, Registration> Registrations = new SafeDictionary<Type, Registration>();
        private readonly object SyncRoot = new object();

        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        /// <summary>
        /// An interface or abstract type is a singleton by default, a concrete type a new instance on each Resolve.
        /// </summary>
        public RegisterOptions Register<TRegister, TImplementation>() where TImplementation : class, TRegister
        {
            var type = typeof(TRegister);
            return Add(type, new Registration
            {
                ImplementationType = typeof(TImplementation),
                IsSingleton = type.IsInterface() || type.IsAbstract()
            });
        }

        public RegisterOptions Register<TRegister>() where TRegister : class
        {
            return Register<TRegister, TRegister>();
        }

        /// <summary>
        /// One given instance answers every Resolve of the type.
        /// </summary>
        public RegisterOptions Register<TRegister>(TRegister instance) where TRegister : class
        {
            return Add(typeof(TRegister), new Registration
            {
                ImplementationType = instance.GetType(),
                IsSingleton = true,
                Instance = instance
            });
        }

        public T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T));
        }

        private RegisterOptions Add(Type type, Registration item)
        {
            Registrations[type] = item;
            return new RegisterOptions(item);
        }

        private bool CanResolve(Type type)
        {
            return Registrations.TryGetValue(type, out _) || (type.IsClass() && !type.IsAbstract() && type != typeof(string));
        }

        private object Resolve(Type type)
        {
            lock (SyncRoot)
            {
                if (!Registrations.TryGetValue(type, out Registration item))
                {
                    // Concrete types nobody registered are built on demand.
                    if (!CanResolve(type))
                    {
                        throw new TinyIoCResolutionException(type);
                    }
                    return Construct(type);
                }
                if (!item.IsSingleton)
                {
                    return Construct(item.ImplementationType);
                }
                return item.Instance ?? (item.Instance = Construct(item.ImplementationType));
            }
        }

        /// <summary>
        /// Uses the public constructor with the most parameters that can all be resolved.
        /// </summary>
        private object Construct(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(ctor => ctor.GetParameters().Length)
                .FirstOrDefault(ctor => ctor.GetParameters().All(param => CanResolve(param.ParameterType)));
            if (constructor == null)
            {
                throw new TinyIoCResolutionException(type);
            }
            try
            {
                var args = constructor.GetParameters().Select(param => Resolve(param.ParameterType)).ToArray();
                return constructor.Invoke(args);
            }
            catch (TargetInvocationException e)
            {
                throw new TinyIoCResolutionException(type, e.InnerException);
            }
        }
    }
}
