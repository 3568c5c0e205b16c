// Stand-in for FreeSql (the ORM), written from its callers in WELTEVIA.DbContext/src/Slqlite.cs.
// Only what those callers use: a builder for SQLite, auto-sync of a table (CREATE TABLE IF NOT
// EXISTS from the entity's public properties), and Insert / Update(Set, Where) / Select(Where,
// ToList) / Delete(Where) with simple lambdas. Every value goes to SQLite as a parameter, through
// Microsoft.Data.Sqlite.Core over SQLitePCLRaw.bundle_e_sqlite3 (SQLite's native library ships with the build).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using Microsoft.Data.Sqlite;

namespace FreeSql
{
    /// <summary>
    /// Only SQLite is offered in this stub, whereas FreeSql's DataType names many databases.
    /// </summary>
    public enum DataType { Sqlite }

    public class FreeSqlBuilder
    {
        private string _connectionString;
        private bool _autoSync;

        /// <summary>
        /// The dataType argument is ignored and every connection goes to SQLite, unlike FreeSql,
        /// which picks its database provider from this argument.
        /// </summary>
        public FreeSqlBuilder UseConnectionString(DataType dataType, string connectionString)
        {
            _connectionString = connectionString;
            return this;
        }

        public FreeSqlBuilder UseAutoSyncStructure(bool value)
        {
            _autoSync = value;
            return this;
        }

        public IFreeSql Build() => new SqliteOrm(_connectionString, _autoSync);
    }

    public interface IInsert<T> { int ExecuteAffrows(); }

    public interface IUpdate<T>
    {
        IUpdate<T> Set<TMember>(Expression<Func<T, TMember>> column, TMember value);
        IUpdate<T> Where(Expression<Func<T, bool>> exp);
        int ExecuteAffrows();
    }

    public interface ISelect<T>
    {
        ISelect<T> Where(Expression<Func<T, bool>> exp);
        List<T> ToList();
    }

    public interface IDelete<T>
    {
        IDelete<T> Where(Expression<Func<T, bool>> exp);
        int ExecuteAffrows();
    }

    internal class SqliteOrm : IFreeSql
    {
        private static readonly object InitLock = new object();
        private static bool _batteries;
        private readonly string _connectionString;
        private readonly bool _autoSync;
        private readonly HashSet<Type> _synced = new HashSet<Type>();

        public SqliteOrm(string connectionString, bool autoSync)
        {
            lock (InitLock)
            {
                if (!_batteries) { SQLitePCL.Batteries_V2.Init(); _batteries = true; }
            }
            // The callers build Windows paths ("...\\VSS Client\\config\\"); off Windows the native
            // library sees no path mapping, so the separators are turned to the platform's here.
            _connectionString = System.IO.Path.DirectorySeparatorChar == '/' ? connectionString.Replace('\\', '/') : connectionString;
            _autoSync = autoSync;
        }

        public IInsert<T> Insert<T>(T source) where T : class => new Command<T>(this).ForInsert(source);
        public IUpdate<T> Update<T>() where T : class => new Command<T>(this);
        public ISelect<T> Select<T>() where T : class => new Command<T>(this);
        public IDelete<T> Delete<T>() where T : class => new Command<T>(this);

        internal static PropertyInfo[] Columns(Type t) =>
            t.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite).ToArray();

        private static string SqlType(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(bool) || t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte) || t.IsEnum) return "INTEGER";
            if (t == typeof(double) || t == typeof(float) || t == typeof(decimal)) return "REAL";
            if (t == typeof(byte[])) return "BLOB";
            return "TEXT";
        }

        internal SqliteConnection Open(Type entity)
        {
            var conn = new SqliteConnection(_connectionString);
            conn.Open();
            lock (_synced)
            {
                // Sync in this stub only creates a missing table, at most once per entity type for
                // each SqliteOrm instance. A table that already exists keeps its columns, whereas
                // FreeSql's structure sync also adds columns for new properties.
                if (_autoSync && !_synced.Contains(entity))
                {
                    var cols = Columns(entity).Select(p =>
                    {
                        var col = p.GetCustomAttribute<DataAnnotations.ColumnAttribute>();
                        return "\"" + p.Name + "\" " + SqlType(p.PropertyType) + (col != null && col.IsPrimary ? " PRIMARY KEY" : "");
                    });
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "CREATE TABLE IF NOT EXISTS \"" + entity.Name + "\" (" + string.Join(", ", cols) + ")";
                        cmd.ExecuteNonQuery();
                    }
                    _synced.Add(entity);
                }
            }
            return conn;
        }
    }

    internal class Command<T> : IInsert<T>, IUpdate<T>, ISelect<T>, IDelete<T> where T : class
    {
        private readonly SqliteOrm _orm;
        private readonly List<string> _sets = new List<string>();
        private readonly List<string> _wheres = new List<string>();
        private readonly List<object> _values = new List<object>();
        private T _insert;

        public Command(SqliteOrm orm) { _orm = orm; }

        private static string Table => "\"" + typeof(T).Name + "\"";

        public Command<T> ForInsert(T source) { _insert = source; return this; }

        private string Param(object value)
        {
            _values.Add(value);
            return "@p" + (_values.Count - 1);
        }

        public IUpdate<T> Set<TMember>(Expression<Func<T, TMember>> column, TMember value)
        {
            _sets.Add("\"" + ((MemberExpression)column.Body).Member.Name + "\" = " + Param(value));
            return this;
        }

        IUpdate<T> IUpdate<T>.Where(Expression<Func<T, bool>> exp) { _wheres.Add(Translate(exp.Body)); return this; }
        ISelect<T> ISelect<T>.Where(Expression<Func<T, bool>> exp) { _wheres.Add(Translate(exp.Body)); return this; }
        IDelete<T> IDelete<T>.Where(Expression<Func<T, bool>> exp) { _wheres.Add(Translate(exp.Body)); return this; }

        /// <summary>
        /// Only a Convert, an == and a column access are turned into SQL. Any other node is run in
        /// .NET as a value, so other comparisons and the &amp;&amp; and || that FreeSql turns into
        /// SQL have no SQL form in this stub.
        /// </summary>
        private string Translate(Expression e)
        {
            if (e is UnaryExpression u && u.NodeType == ExpressionType.Convert) return Translate(u.Operand);
            // The store's lambdas compare one column with a value.
            if (e is BinaryExpression b && b.NodeType == ExpressionType.Equal)
                return "(" + Translate(b.Left) + " = " + Translate(b.Right) + ")";
            if (e is MemberExpression m && m.Expression is ParameterExpression) return "\"" + m.Member.Name + "\"";
            // Anything else (constants, captured variables) is evaluated here and sent as a parameter.
            return Param(Expression.Lambda(e).Compile().DynamicInvoke());
        }

        private string WhereSql => _wheres.Count == 0 ? "" : " WHERE " + string.Join(" AND ", _wheres);

        private SqliteCommand Build(SqliteConnection conn, string sql)
        {
            var cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < _values.Count; i++)
                cmd.Parameters.AddWithValue("@p" + i, _values[i] ?? DBNull.Value);
            return cmd;
        }

        public int ExecuteAffrows()
        {
            string sql;
            if (_insert != null)
            {
                var cols = SqliteOrm.Columns(typeof(T));
                var names = cols.Select(p => "\"" + p.Name + "\"").ToArray();
                var pars = cols.Select(p => Param(p.GetValue(_insert))).ToArray();
                sql = "INSERT INTO " + Table + " (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", pars) + ")";
            }
            else if (_sets.Count > 0)
                sql = "UPDATE " + Table + " SET " + string.Join(", ", _sets) + WhereSql;
            else
                sql = "DELETE FROM " + Table + WhereSql;
            using (var conn = _orm.Open(typeof(T)))
            using (var cmd = Build(conn, sql))
                return cmd.ExecuteNonQuery();
        }

        public List<T> ToList()
        {
            var cols = SqliteOrm.Columns(typeof(T));
            var list = new List<T>();
            string sql = "SELECT " + string.Join(", ", cols.Select(p => "\"" + p.Name + "\"")) + " FROM " + Table + WhereSql;
            using (var conn = _orm.Open(typeof(T)))
            using (var cmd = Build(conn, sql))
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var item = Activator.CreateInstance<T>();
                    for (int i = 0; i < cols.Length; i++)
                    {
                        if (reader.IsDBNull(i)) continue;
                        var t = Nullable.GetUnderlyingType(cols[i].PropertyType) ?? cols[i].PropertyType;
                        object v;
                        if (t == typeof(DateTime)) v = reader.GetDateTime(i);
                        else if (t == typeof(bool)) v = reader.GetBoolean(i);
                        else if (t.IsEnum) v = Enum.ToObject(t, reader.GetInt64(i));
                        else v = Convert.ChangeType(reader.GetValue(i), t, System.Globalization.CultureInfo.InvariantCulture);
                        cols[i].SetValue(item, v);
                    }
                    list.Add(item);
                }
            }
            return list;
        }
    }
}

namespace FreeSql.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        /// <summary>
        /// This stub's attribute has only IsPrimary, and the table creation reads nothing else;
        /// FreeSql's ColumnAttribute also offers Name, IsIdentity, IsNullable and others.
        /// </summary>
        public bool IsPrimary { get; set; }
    }
}

public interface IFreeSql
{
    FreeSql.IInsert<T> Insert<T>(T source) where T : class;
    FreeSql.IUpdate<T> Update<T>() where T : class;
    FreeSql.ISelect<T> Select<T>() where T : class;
    FreeSql.IDelete<T> Delete<T>() where T : class;
}
