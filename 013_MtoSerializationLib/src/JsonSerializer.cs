/*
 * Serializes objects to JSON with Newtonsoft.Json or to Base64 text of BinaryFormatter output, and
 * reads both back. JSON writing picks one of three contract resolvers to decide which members are
 * emitted, embeds .NET type names unless told not to, and uses a shared set of converters. JSON
 * reading first rewrites relocated type names in the raw text. Every read path, JSON or binary,
 * sends type names through StoredTypesBinder, which resolves each name and refuses types outside
 * the stored set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace MtoSerializationLib;

/// <summary>
/// Custom contract resolver returning all properties and fields, including those marked as ignored
/// </summary>
internal class AllPropertiesResolver : DefaultContractResolver
{
    /// <summary>
    /// Clears the Ignored flag the base resolver sets from markers such as JsonIgnore or
    /// IgnoreDataMember, so each member the base resolver finds is both written and read.
    /// </summary>
    protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
    {
        var prop = base.CreateProperty(member, memberSerialization);

        prop.Ignored = false;

        return prop;
    }
}

/// <summary>
/// Custom contract resolver returning all properties and fields except properties marked with IgnoreDataMemberAttribute
/// </summary>
internal class AllPropertiesExceptIgnoredResolver : DefaultContractResolver {
    protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization) {
        var prop = base.CreateProperty(member, memberSerialization);

        // Ignored is cleared first to override JsonIgnore and similar markers; then only
        // properties, not fields, carrying IgnoreDataMember are skipped.
        prop.Ignored = false;
        if (member is PropertyInfo info && info.GetCustomAttribute<IgnoreDataMemberAttribute>() is not null) {
            prop.Ignored = true;
        }

        return prop;
    }
}

/// <summary>
/// Writes all members except those named by the given lambdas; each lambda body must be a direct
/// member access such as o =&gt; o.Customer.
/// </summary>
internal class ExcludedNavigationPropertyResolver : DefaultContractResolver
{
    private readonly LambdaExpression[] _excludedExpressions;

    public ExcludedNavigationPropertyResolver(LambdaExpression[] excludedExpressions)
    {
        _excludedExpressions = excludedExpressions;
    }

    protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
    {
        var prop = base.CreateProperty(member, memberSerialization);

        prop.Ignored = false;

        // A member is dropped when a lambda names a member with the same name whose declaring type
        // is the member's declaring type or a base of it. For example, (Order o) => o.Customer
        // excludes Customer on Order and on a subclass that redeclares it, but not a same-named
        // property on an unrelated class. Lambdas of any other shape match nothing.
        foreach (var expression in _excludedExpressions)
        {
            if (expression.Body is MemberExpression lambdaPropertyExpr &&
                lambdaPropertyExpr.Member.DeclaringType != null &&
                lambdaPropertyExpr.Member.DeclaringType.IsAssignableFrom(member.DeclaringType) &&
                lambdaPropertyExpr.Member.Name == member.Name)
            {
                prop.Ignored = true;
            }
        }

        return prop;
    }
}

/// <summary>
/// Resolves only the types that the product stores: its own types (from assemblies with this library's
/// public key token, none when unsigned), plain values, and the framework collections (with the comparers
/// and helpers they serialize) that hold them. Any other type named in the data is refused, so reading
/// stored or received data cannot create other types.
/// </summary>
internal class StoredTypesBinder : DefaultSerializationBinder
{
    /// <summary>
    /// An assembly reporting no token is compared as an empty array, both here and in IsStored.
    /// </summary>
    private static readonly byte[] ProductKeyToken = typeof(StoredTypesBinder).Assembly.GetName().GetPublicKeyToken() ?? new byte[0];

    private static readonly Type[] FrameworkTypes =
    {
        typeof(object), typeof(string), typeof(decimal), typeof(Guid), typeof(DateTime), typeof(DateTimeOffset), typeof(TimeSpan), typeof(Type),
        typeof(Nullable<>), typeof(List<>), typeof(Dictionary<,>), typeof(HashSet<>), typeof(KeyValuePair<,>),
        typeof(System.Collections.ObjectModel.ObservableCollection<>), typeof(ExtensionDataObject)
    };

    public override Type BindToType(string? assemblyName, string typeName)
    {
        var type = base.BindToType(assemblyName, typeName);
        // The base binder resolves the name first, then the result is checked; a refused type
        // stops the whole read with SerializationException.
        return IsStored(type) ? type : throw new SerializationException($"Type '{typeName}, {assemblyName}' is not read from stored data.");
    }

    /// <summary>
    /// Recurses through array element types, generic definitions and arguments, and declaring
    /// types. For example, List&lt;Dictionary&lt;string, int&gt;[]&gt; passes: List&lt;&gt; is
    /// listed, the array's element Dictionary&lt;string, int&gt; passes through
    /// Dictionary&lt;,&gt;, string is listed and int is primitive.
    /// </summary>
    private static bool IsStored(Type type)
    {
        if (type.IsArray)
        {
            return IsStored(type.GetElementType()!);
        }
        // Open generic definitions fall through to the FrameworkTypes check below, which is where
        // Nullable<>, List<> and the others are matched.
        if (type.IsGenericType && !type.IsGenericTypeDefinition)
        {
            return IsStored(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsStored);
        }
        // Comparers are accepted only from the core library assembly.
        return type.IsPrimitive || type.IsEnum || FrameworkTypes.Contains(type)
               || (type.IsNested && IsStored(type.DeclaringType!))
               || (type.Assembly == typeof(object).Assembly && typeof(System.Collections.IEqualityComparer).IsAssignableFrom(type))
               || (type.Assembly.GetName().GetPublicKeyToken() ?? new byte[0]).SequenceEqual(ProductKeyToken);
    }
}

public static class JsonSerializer
{
    /// <summary>
    /// Keys are assembly-qualified type names as found in older data, values their current names;
    /// ReplaceMovedTypes swaps them inside $type entries.
    /// </summary>
    private static readonly Dictionary<string, string> MovedTypesDictReplacements = new()
    {
        { "PsrClientLayer.Utils.AutoLogonData, PsrClientLayer", "PsrServiceClientLayer.Authentication.Automatic.AutoLogonData, PsrServiceClientLayer" }
    }; 

    /// <summary>
    /// Expression-bodied, so each access builds fresh converter instances for the settings object
    /// that receives them.
    /// </summary>
    static List<JsonConverter> Converters =>
        new List<JsonConverter>
        {
            new CustomImageConverter(),
            new IpEndPointConverter(),
            new IPAddressConverter()
        };


    public static string SerializeObject(object obj, bool indented = false, bool excludeType = false, bool excludePropertiesWithIgnoreDataMemberAttribute = false, params LambdaExpression[] excludedProperties)
    {
        DefaultContractResolver contractResolver;
        // Excluded lambdas take precedence: when any are given, the IgnoreDataMember flag has no
        // effect.
        if(!excludedProperties.Any())
        {
            if (excludePropertiesWithIgnoreDataMemberAttribute) {
                contractResolver = new AllPropertiesExceptIgnoredResolver();
            } else {
                contractResolver = new AllPropertiesResolver();
            }

        }
        else
        {
            contractResolver = new ExcludedNavigationPropertyResolver(excludedProperties);
        }

        // TypeNameHandling.All writes $type entries so the readers can rebuild concrete runtime
        // types. ReferenceLoopHandling.Ignore skips a member that points back to an object already
        // being written instead of failing.
        var options = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All,
            ContractResolver = contractResolver,
            Converters = Converters,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        if(indented)
        {
            options.Formatting = Formatting.Indented;
        }

        // Without $type entries, the readers fall back to the declared types of T and its members.
        if(excludeType)
        {
            options.TypeNameHandling = TypeNameHandling.None;
        }

        return Newtonsoft.Json.JsonConvert.SerializeObject(obj, options);
    }

    public static T? DeserializeObject<T>(string json)
    {
        // The later regex rename works on the whole raw text, so it also changes MtoObjectLib
        // where it appears as a whole word inside string values.
        json = ReplaceMovedTypes(json);
        var options = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All,
            ContractResolver = new AllPropertiesResolver(),
            NullValueHandling = NullValueHandling.Include,
            Converters = Converters,
            SerializationBinder = new StoredTypesBinder()
        };

        // Type names stored under the old name MtoObjectLib are read as AlleRo types
        json = Regex.Replace(json, @"\bMtoObjectLib\b", "AlleRo");
        return JsonConvert.DeserializeObject<T>(json, options);
    }

    /// <summary>
    /// Stricter read: a JSON property with no matching member raises an error passed to onError,
    /// whose handler may mark it handled to continue. No MtoObjectLib rename is applied here.
    /// </summary>
    public static T? DeserializeObjectExact<T>(string json, EventHandler<Newtonsoft.Json.Serialization.ErrorEventArgs> onError)
    {
        json = ReplaceMovedTypes(json);
        var options = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All,
            ContractResolver = new AllPropertiesResolver(),
            NullValueHandling = NullValueHandling.Include,
            Error = onError,
            MissingMemberHandling = MissingMemberHandling.Error,
            Converters = Converters,
            SerializationBinder = new StoredTypesBinder(),
        };

        return JsonConvert.DeserializeObject<T>(json,options);
    }

    /// <summary>
    /// Matches only the compact form "$type":"name" with no space after the colon, as
    /// SerializeObject writes it when not indented.
    /// </summary>
    private static string ReplaceMovedTypes(string json)
    {
        string format = "\"$type\":\"{0}\"";
        foreach (var kvp in MovedTypesDictReplacements)
        {
            var oldType = string.Format(format, kvp.Key);
            // The Contains check skips the Replace call when the old name is absent.
            if (json.Contains(oldType))
            {
                var newType = string.Format(format, kvp.Value);
                json = json.Replace(oldType, newType);
            }
        }
        return json;
    }
}

public static class XmlSerializer
{
   
    /// <summary>
    /// Produces Base64 text of BinaryFormatter output rather than XML; BinaryFormatter throws if
    /// obj or a type it reaches is not serializable.
    /// </summary>
    public static string? SerializeObject(object obj)
    {
        using MemoryStream ms = new();
        using StreamReader reader = new(ms);
#pragma warning disable SYSLIB0011
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new();

        bf.Serialize(ms, obj);

        // Rewind after writing so the Read below starts at the first byte and copies all ms.Length
        // bytes.
        ms.Position = 0;

        var intBuffer = new byte[ms.Length];

        ms.Read(intBuffer, 0, intBuffer.Length);

        return Convert.ToBase64String(intBuffer);
#pragma warning restore SYSLIB0011
    }

    public static T? DeserializeObject<T>(string xml)
    {
        // Null or empty input yields default(T) instead of a Base64 error; malformed Base64 still
        // throws FormatException.
        if(string.IsNullOrEmpty(xml))
        {
            return default;
        }
        
        using MemoryStream ms = new(Convert.FromBase64String(xml));
#pragma warning disable SYSLIB0011
        // StoredTypesBinder derives from Newtonsoft's DefaultSerializationBinder, itself a
        // SerializationBinder, so the same type check gates binary reads.
        var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter { Binder = new StoredTypesBinder() };

        // The cast throws InvalidCastException when the stored object is not a T.
        return (T?)bf.Deserialize(ms);
#pragma warning restore SYSLIB0011
    }
}
