/*
 * Turns CSV text into a list of typed rows plus an index by each row's Id field. Parse splits the
 * text into cell lists through ReadRows and EndRow and maps each header cell to the public field
 * of T with that name. It then builds one new T per later row, setting the mapped fields through
 * ParseValue. The constructor reads every row's Id by reflection to fill the lookup behind
 * GetObject.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// A data table: its rows in file order, and a lookup by Id. Each row object's public fields are
/// filled from the CSV columns of the same name.
/// </summary>
public class DataTable<T> where T : class, new()
{
    private List<T> _objects;
    private Dictionary<int, T> _objectsById = new Dictionary<int, T>();

    public List<T> Objects
    {
        get { return _objects; }
    }

    public DataTable(List<T> objects)
    {
        _objects = objects;
        FieldInfo idField = typeof(T).GetField("Id");
        foreach (T obj in objects)
        {
            // When two rows share an Id, the later one replaces the earlier in the lookup, while
            // both stay in Objects.
            _objectsById[(int)idField.GetValue(obj)] = obj;
        }
    }

    /// <summary>
    /// Returns null when there is no row with this id.
    /// </summary>
    public T GetObject(int id)
    {
        T obj;
        _objectsById.TryGetValue(id, out obj);
        return obj;
    }

    /// <summary>
    /// Parses CSV: the first line holds the field names, cells are separated by commas, and a cell
    /// that holds commas is wrapped in double quotes.
    /// </summary>
    public static DataTable<T> Parse(string csv)
    {
        List<List<string>> rows = ReadRows(csv);
        List<T> objects = new List<T>();
        if (rows.Count == 0)
        {
            // Empty text, or text of only blank lines, gives an empty table rather than an error.
            return new DataTable<T>(objects);
        }

        // 表头对应的字段，没有同名字段的列忽略
        List<string> header = rows[0];
        FieldInfo[] fields = new FieldInfo[header.Count];
        for (int i = 0; i < header.Count; i++)
        {
            // Header names are trimmed and matched case-sensitively; a column with no field of
            // that name stays null and is skipped for every row.
            fields[i] = typeof(T).GetField(header[i].Trim());
        }

        for (int r = 1; r < rows.Count; r++)
        {
            T obj = new T();
            List<string> cells = rows[r];
            // Rows shorter than the header leave their remaining fields at default values; cells
            // past the header's width are ignored.
            for (int i = 0; i < fields.Length && i < cells.Count; i++)
            {
                if (fields[i] != null)
                {
                    fields[i].SetValue(obj, ParseValue(fields[i].FieldType, cells[i]));
                }
            }
            objects.Add(obj);
        }
        return new DataTable<T>(objects);
    }

    private static object ParseValue(Type type, string cell)
    {
        if (type == typeof(string))
        {
            return cell;
        }
        if (type == typeof(GameObject))
        {
            // A GameObject column holds a Resources path, so parsing also loads those prefabs; an
            // empty cell gives null.
            return string.IsNullOrEmpty(cell) ? null : Resources.Load(cell) as GameObject;
        }
        // 空的数值格子取默认值
        if (string.IsNullOrEmpty(cell))
        {
            // An empty numeric cell becomes the type's default: 0 for int and float, false for
            // bool.
            return Activator.CreateInstance(type);
        }
        if (type == typeof(int))
        {
            return int.Parse(cell, CultureInfo.InvariantCulture);
        }
        if (type == typeof(float))
        {
            return float.Parse(cell, CultureInfo.InvariantCulture);
        }
        if (type == typeof(bool))
        {
            // Accepts true in any letter case, or 1; anything else, such as "yes", is false.
            return cell.Trim().ToLower() == "true" || cell.Trim() == "1";
        }
        throw new NotSupportedException("DataTable: unsupported field type " + type.Name);
    }

    // 按行拆分格子，跳过空行
    private static List<List<string>> ReadRows(string csv)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < csv.Length; i++)
        {
            char c = csv[i];
            // Inside quotes every character goes into the cell, commas and line breaks included.
            // The next quote only ends the quoted part, and the cell runs on to a comma or line
            // end, so "a,b"c gives a,bc.
            if (quoted)
            {
                if (c == '"')
                {
                    quoted = false;
                }
                else
                {
                    cell.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',')
            {
                row.Add(cell.ToString());
                cell.Length = 0;
            }
            else if (c == '\n')
            {
                EndRow(rows, row, cell);
                row = new List<string>();
            }
            else if (c != '\r')
            {
                cell.Append(c);
            }
        }
        EndRow(rows, row, cell);
        return rows;
    }

    private static void EndRow(List<List<string>> rows, List<string> row, StringBuilder cell)
    {
        row.Add(cell.ToString());
        cell.Length = 0;
        // A blank line, or the text after a final newline, is a single empty cell and is dropped;
        // a line of only commas has several cells and is kept.
        if (row.Count > 1 || row[0].Length > 0)
        {
            rows.Add(row);
        }
    }
}
