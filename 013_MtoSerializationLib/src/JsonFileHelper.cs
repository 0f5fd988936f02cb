/*
 * Reads and writes objects as JSON files through the library's JsonSerializer. Blank paths and
 * null objects are rejected up front with ArgumentNullException. Any failure during file access or
 * (de)serialization is traced and swallowed: loading then returns default, and saving returns
 * without rethrowing.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace MtoSerializationLib;

public static class JsonFileHelper {
    public static T? LoadJsonFile<T>(string path)
    {
        if (string.IsNullOrWhiteSpace(path))
        {
            throw new ArgumentNullException(nameof(path));
        }
        try
        {
            var json = File.ReadAllText(path);
            return JsonSerializer.DeserializeObject<T>(json);
        }
        catch (Exception ex)
        {
            Trace.WriteLine("Exception while parsing config file (" + path + ") " + ex.Message);
            // Callers cannot tell an unreadable or malformed file from one whose JSON deserializes
            // to default, since both return the same value.
            return default;
        }
    }

    public static void SaveJsonFile(object obj, string path)
    {
        if (obj == null) {
            throw new ArgumentNullException(nameof(obj));
        }
        if (string.IsNullOrWhiteSpace(path)) {
            throw new ArgumentNullException(nameof(path));
        }

        try {
            var json = JsonSerializer.SerializeObject(obj, true, true, false);
            FileInfo fi = new(path);
            // Creates any missing parent directories first, so saving to a new nested path
            // succeeds.
            fi.Directory?.Create();
            File.WriteAllText(path, json);
        }
        catch (Exception ex)
        {
            Trace.WriteLine("Exception while saving options to json file (" + path + ") " + ex.Message);
        }
    }
}
