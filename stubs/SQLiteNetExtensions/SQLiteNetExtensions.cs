// Stand-in for SQLiteNetExtensions (the library is not served here). Written from its callers in
// IxveTec: the ForeignKey/OneToMany attributes and the *WithChildren and recursive Delete extensions,
// working over sqlite-net. A OneToMany list property is filled from the rows of the child table whose
// [ForeignKey(typeof(Parent))] column holds the parent's primary key.
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SQLiteNetExtensions.Attributes
{
    [Flags]
    public enum CascadeOperation
    {
        None = 0,
        CascadeRead = 1,
        CascadeInsert = 2,
        CascadeDelete = 4,
        All = CascadeRead | CascadeInsert | CascadeDelete
    }

    /// <summary>
    /// ForeignKey derives from plain Attribute in this stub, so sqlite-net puts no index on the
    /// foreign key column; the library's ForeignKeyAttribute derives from IndexedAttribute and
    /// does.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : Attribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        public Type ForeignType { get; }
    }

    /// <summary>
    /// Derives from Ignore so that sqlite-net does not map the list as a column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OneToManyAttribute : IgnoreAttribute
    {
        public CascadeOperation CascadeOperations { get; set; }
    }
}

namespace SQLiteNetExtensions.Extensions
{
    public static class ReadWriteOperations
    {
        private class Relationship
        {
            public PropertyInfo Property;
            public CascadeOperation Cascade;
            public TableMapping ChildMapping;
            public TableMapping.Column ForeignKey;
        }

        private static IEnumerable<Relationship> GetRelationships(SQLiteConnection conn, Type type)
        {
            foreach (var property in type.GetProperties())
            {
                var attribute = property.GetCustomAttribute<OneToManyAttribute>();
                if (attribute == null)
                {
                    continue;
                }
                var childType = property.PropertyType.GetGenericArguments().Single();
                var foreignKey = childType.GetProperties()
                    .Single(p => p.GetCustomAttribute<ForeignKeyAttribute>()?.ForeignType == type);
                var childMapping = conn.GetMapping(childType);
                yield return new Relationship
                {
                    Property = property,
                    Cascade = attribute.CascadeOperations,
                    ChildMapping = childMapping,
                    ForeignKey = childMapping.FindColumnWithPropertyName(foreignKey.Name)
                };
            }
        }

        private static object GetPrimaryKey(SQLiteConnection conn, object element)
        {
            return conn.GetMapping(element.GetType()).PK.GetValue(element);
        }

        /// <summary>
        /// Fills each OneToMany list one level deep, whatever its cascade flags; unlike the
        /// library, there is no recursive read and no other kind of relationship.
        /// </summary>
        private static T GetChildren<T>(SQLiteConnection conn, T element)
        {
            if (element == null)
            {
                return element;
            }
            var key = GetPrimaryKey(conn, element);
            foreach (var relation in GetRelationships(conn, typeof(T)))
            {
                var list = (IList)Activator.CreateInstance(relation.Property.PropertyType);
                var query = $"SELECT * FROM \"{relation.ChildMapping.TableName}\" WHERE \"{relation.ForeignKey.Name}\" = ?";
                foreach (var child in conn.Query(relation.ChildMapping, query, key))
                {
                    list.Add(child);
                }
                relation.Property.SetValue(element, list);
            }
            return element;
        }

        public static List<T> GetAllWithChildren<T>(this SQLiteConnection conn) where T : new()
        {
            return conn.Table<T>().ToList().Select(item => GetChildren(conn, item)).ToList();
        }

        public static T GetWithChildren<T>(this SQLiteConnection conn, object primaryKey) where T : new()
        {
            return GetChildren(conn, conn.Get<T>(primaryKey));
        }

        public static T FindWithChildren<T>(this SQLiteConnection conn, object primaryKey) where T : new()
        {
            return GetChildren(conn, conn.Find<T>(primaryKey));
        }

        /// <summary>
        /// Inserts each element, then its cascaded children with their foreign key set. Runs in the caller's transaction.
        /// </summary>
        public static void InsertAllWithChildren(this SQLiteConnection conn, IEnumerable elements)
        {
            // Children marked CascadeInsert are always inserted here; the library inserts them
            // only when its recursive argument is true.
            foreach (var element in elements)
            {
                conn.Insert(element);
                var key = GetPrimaryKey(conn, element);
                foreach (var relation in GetRelationships(conn, element.GetType()).Where(r => r.Cascade.HasFlag(CascadeOperation.CascadeInsert)))
                {
                    var children = (IEnumerable)relation.Property.GetValue(element) ?? new object[0];
                    foreach (var child in children)
                    {
                        relation.ForeignKey.SetValue(child, key);
                        conn.Insert(child);
                    }
                }
            }
        }

        /// <summary>
        /// With recursive set, the rows of cascaded children go first.
        /// </summary>
        public static void Delete(this SQLiteConnection conn, object element, bool recursive)
        {
            if (recursive)
            {
                var key = GetPrimaryKey(conn, element);
                foreach (var relation in GetRelationships(conn, element.GetType()).Where(r => r.Cascade.HasFlag(CascadeOperation.CascadeDelete)))
                {
                    // Only the direct child rows are deleted; the library's recursive delete also
                    // cascades through those children.
                    conn.Execute($"DELETE FROM \"{relation.ChildMapping.TableName}\" WHERE \"{relation.ForeignKey.Name}\" = ?", key);
                }
            }
            conn.Delete(element);
        }
    }
}
