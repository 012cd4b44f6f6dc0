/*
 * Turns the element tree of a Module into one JSON object and back. Each element is written with
 * its kind, optional name and type, property values and non-empty child collections. Model values
 * become "$type"/"value" objects, and element references become "$ref" paths built by GetPath.
 * Load reads the whole tree first while collecting one deferred action per reference, then runs
 * those actions so that Resolve can walk each path; a reference may therefore point at an element
 * that comes later in the file. Save writes a side file and then moves it over the old one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Value;

namespace Jaldanex.Guide.Studio.ObjectDatabase
{
    /// <summary>
    /// Reads and writes the model of a project as one JSON file. Every element has the same form:
    /// kind, name, type, property values and children by collection; a value that is an element is
    /// written as its path ("Collection/index/Collection/index...").
    /// </summary>
    public static class ProjectDatabase
    {
        /// <summary>
        /// The name of the project file in the project folder.
        /// </summary>
        public const string FileName = "project.json";

        private static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions { WriteIndented = true };

        /// <summary>
        /// Reads the module from <paramref name="file"/>; a missing file gives an empty module.
        /// </summary>
        public static Module Load(string file)
        {
            if (!File.Exists(file))
            {
                return new Module();
            }

            var references = new List<Action<Module>>();
            // Input that parses to anything but a JSON object, such as a bare array or literal
            // null, is rejected here; a root whose kind does not create a Module fails at the cast
            // below.
            var root = JsonNode.Parse(File.ReadAllText(file)) as JsonObject ?? throw new InvalidDataException($"{file} holds no model.");
            var module = (Module)ReadElement(root, references);
            // References are resolved only now, when every child is in its collection, because
            // paths are collection indexes that exist only once the whole tree has been read.
            foreach (var resolve in references)
            {
                resolve(module);
            }

            return module;
        }

        /// <summary>
        /// Writes the module to <paramref name="file"/>.
        /// </summary>
        public static void Save(Module module, string file)
        {
            // Writing a side file first means that a failure while serializing or writing leaves
            // the previous project file as it was; the move then replaces that file.
            var temporary = file + ".tmp";
            File.WriteAllText(temporary, WriteElement(module).ToJsonString(WriteOptions));
            File.Move(temporary, file, true);
        }

        /// <summary>
        /// The path of an element below the module.
        /// </summary>
        public static string GetPath(ModelElement element)
        {
            var segments = new List<string>();
            // Walks up to the element without a parent, prepending one "Collection/index" pair per
            // level. For an element third in the Widgets of the first element of a collection
            // named Views, this gives "Views/0/Widgets/2"; the root itself gives an empty path.
            for (var current = element; current.Parent != null; current = current.Parent)
            {
                var collection = current.Parent.GetCollectionOf(current);
                segments.Insert(0, collection.Name + "/" + collection.Elements.ToList().IndexOf(current));
            }

            return string.Join("/", segments);
        }

        /// <summary>
        /// The element at <paramref name="path"/> below the module, or null.
        /// </summary>
        public static ModelElement Resolve(Module module, string path)
        {
            ModelElement current = module;
            var segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            // Segments are taken in name/index pairs. A missing collection or an index past the
            // end makes current null and ends the walk. An odd trailing name is ignored, an empty
            // path returns the module, and a non-numeric index throws from int.Parse.
            for (var i = 0; current != null && i + 1 < segments.Length; i += 2)
            {
                var collection = current.Collections.FirstOrDefault(c => c.Name == segments[i]);
                current = collection?.Elements.ElementAtOrDefault(int.Parse(segments[i + 1]));
            }

            return current;
        }

        private static JsonObject WriteElement(ModelElement element)
        {
            var json = new JsonObject { ["kind"] = ModelElementKinds.GetKind(element.GetType()) };
            if (element.Name != null)
            {
                json["name"] = element.Name;
            }

            // Only an explicitly set type is written, so an element that uses its class's default
            // type name gets that default again when it is read.
            if (element.ExplicitTypeName != null)
            {
                json["type"] = element.ExplicitTypeName;
            }

            var values = new JsonObject();
            foreach (var pair in element.Values)
            {
                values[pair.Key] = WriteValue(pair.Value);
            }

            if (values.Count > 0)
            {
                json["values"] = values;
            }

            var children = new JsonObject();
            // Empty collections are left out and children keep their order, so the indexes in
            // written paths match the positions the children get on reading.
            foreach (var collection in element.Collections.Where(c => c.Count > 0))
            {
                children[collection.Name] = new JsonArray(collection.Elements.Select(e => (JsonNode)WriteElement(e)).ToArray());
            }

            if (children.Count > 0)
            {
                json["children"] = children;
            }

            return json;
        }

        private static JsonNode WriteValue(object value)
        {
            // Case order matters: string must be matched before IEnumerable, which it also
            // implements, or text would be handled as a sequence of characters.
            switch (value)
            {
                case null:
                    return null;
                case ModelValue modelValue:
                    return new JsonObject { ["$type"] = modelValue.TypeName, ["value"] = WriteValue(modelValue.Value) };
                case ModelElement element:
                    // A reference to an element no longer in the model is dropped.
                    return element.GetNearest<IModule>() == null ? null : new JsonObject { ["$ref"] = GetPath(element) };
                case string text:
                    return JsonValue.Create(text);
                case bool flag:
                    return JsonValue.Create(flag);
                case float number:
                    return JsonValue.Create((double)number);
                case double number:
                    return JsonValue.Create(number);
                // Every integer type from sbyte to ulong, and any enum by its underlying type, is
                // written as an Int64, so a ulong above long.MaxValue throws OverflowException;
                // char, decimal and DateTime fall through to the exception below.
                case IConvertible number when number.GetTypeCode() >= TypeCode.SByte && number.GetTypeCode() <= TypeCode.UInt64:
                    return JsonValue.Create(Convert.ToInt64(number));
                case IEnumerable list:
                    return new JsonArray(list.Cast<object>().Select(WriteValue).ToArray());
                default:
                    throw new InvalidOperationException($"A {value.GetType().Name} cannot be stored in the model.");
            }
        }

        private static ModelElement ReadElement(JsonObject json, List<Action<Module>> references)
        {
            // Name is null when the key is absent; the type is set only when present, so the
            // element's default type applies otherwise.
            var element = ModelElementKinds.Create((string)json["kind"]);
            element.Name = (string)json["name"];
            if (json["type"] != null)
            {
                element.TypeName = (string)json["type"];
            }

            if (json["values"] is JsonObject values)
            {
                foreach (var pair in values)
                {
                    var name = pair.Key;
                    // The value is stored at once, with null in place of each reference; the
                    // callback stores the resolved value under the same name later.
                    var value = ReadValue(pair.Value, references, resolved => element.SetValue(name, resolved));
                    element.SetValue(name, value);
                }
            }

            if (json["children"] is JsonObject children)
            {
                foreach (var pair in children)
                {
                    // A child collection that this element's kind does not have makes the file
                    // invalid instead of being skipped.
                    var collection = element.Collections.FirstOrDefault(c => c.Name == pair.Key)
                        ?? throw new InvalidDataException($"A {element.GetType().Name} has no '{pair.Key}'.");
                    foreach (var child in pair.Value.AsArray())
                    {
                        collection.InsertElement(collection.Count, ReadElement(child.AsObject(), references));
                    }
                }
            }

            return element;
        }

        // A reference is resolved once the whole tree is read: setResolved then replaces the placeholder
        // (in its list, in place).
        private static object ReadValue(JsonNode json, List<Action<Module>> references, Action<object> setResolved)
        {
            switch (json)
            {
                case null:
                    return null;
                case JsonArray array:
                    var list = new List<object>();
                    for (var i = 0; i < array.Count; i++)
                    {
                        // Each item needs its own copy of the index: the loop variable is shared
                        // across iterations, so without the copy every callback would write at the
                        // list's end and throw.
                        var index = i;
                        list.Add(ReadValue(array[i], references, resolved => list[index] = resolved));
                    }

                    return list;
                // A "$ref" object yields null for now and registers a resolver; a path that no
                // longer leads to an element resolves to null.
                case JsonObject obj when obj["$ref"] != null:
                    var path = (string)obj["$ref"];
                    references.Add(module => setResolved(Resolve(module, path)));
                    return null;
                case JsonObject obj when obj.ContainsKey("$type"):
                    var typeName = (string)obj["$type"];
                    // ModelValue has no setter for its value, so a reference inside it is resolved
                    // by building a new ModelValue of the same type and handing that to the outer
                    // setter.
                    return new ModelValue(typeName, ReadValue(obj["value"], references, resolved => setResolved(new ModelValue(typeName, resolved))));
                case JsonValue value when value.GetValueKind() == JsonValueKind.String:
                    return (string)value;
                case JsonValue value when value.GetValueKind() == JsonValueKind.True || value.GetValueKind() == JsonValueKind.False:
                    return (bool)value;
                // JSON numbers that fit a long come back as long, whatever integer type they were
                // written from; other numbers, such as 2.5, come back as double.
                case JsonValue value when value.TryGetValue(out long integer):
                    return integer;
                case JsonValue value:
                    return (double)value;
                // Any other node, such as an object with neither "$ref" nor "$type", makes the
                // file invalid.
                default:
                    throw new InvalidDataException("Unknown value in the project file.");
            }
        }
    }
}
