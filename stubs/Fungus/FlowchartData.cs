// Stand-in for the flowcharts of Fungus's scene files: reads a flowchart's blocks, commands and variables from its data file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Fungus
{
    /// <summary>
    /// A flowchart file: { "localizationId": "...", "variables": { "name": value }, "blocks": [ { "blockName": "...",
    /// "commands": [ { "type": "CommandTypeName", "field": value, ... } ] } ] }. A field holding an object names it:
    /// a block of the flowchart (of the command's flowchart field, if set), a scene object, or a data asset.
    /// </summary>
    static class FlowchartData
    {
        static readonly Dictionary<string, Type> commandTypes = new Dictionary<string, Type>();

        internal static void Build(Flowchart flowchart, JObject json, Dictionary<string, object> variables)
        {
            foreach (var v in (JObject)json["variables"] ?? new JObject())
            {
                var value = ((JValue)v.Value).Value;
                // Variables here are plain values in a dictionary, with JSON integers narrowed to
                // int (3 stays 3) and JSON decimals to float (2.5 becomes 2.5f); Fungus keeps each
                // variable as a Variable component of its type.
                variables[v.Key] = value is long l ? (int)l : value is double d ? (float)d : value;
            }

            var go = flowchart.gameObject;
            var itemId = 0;
            var made = new List<(Command command, JObject fields)>();
            foreach (JObject b in (JArray)json["blocks"] ?? new JArray())
            {
                var block = go.AddComponent<Block>();
                block.BlockName = (string)b["blockName"];
                foreach (JObject c in (JArray)b["commands"] ?? new JArray())
                {
                    var type = CommandType((string)c["type"]);
                    if (type == null)
                    {
                        Debug.LogError($"Flowchart {flowchart.GetName()}: no command type {(string)c["type"]}");
                        continue;
                    }

                    var command = (Command)go.AddComponent(type);
                    // Item ids here count from 1 over the file's commands only, with no id for the
                    // blocks, while in Fungus blocks and commands share one run of ids within the
                    // flowchart.
                    command.ItemId = ++itemId;
                    command.ParentBlock = block;
                    command.CommandIndex = block.CommandList.Count;
                    block.CommandList.Add(command);
                    made.Add((command, c));
                }
            }

            // Fields are set only once every block in the file exists, so a command can name a
            // block listed after its own; Fungus stores such references directly in the scene.
            foreach (var (command, fields) in made)
            {
                SetFields(command, fields, flowchart);
            }
        }

        static Type CommandType(string name)
        {
            if (name == null)
            {
                return null;
            }

            if (!commandTypes.TryGetValue(name, out var type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .FirstOrDefault(t => t.Name == name && !t.IsAbstract && typeof(Command).IsAssignableFrom(t));
                commandTypes[name] = type;
            }

            return type;
        }

        /// <summary>Sets the command's fields: plain values as Unity's serializer reads them, objects by name; object fields before block fields.</summary>
        static void SetFields(Command command, JObject fields, Flowchart flowchart)
        {
            var serialized = UnitySerializer.SerializedFields(command.GetType());
            foreach (var unknown in fields.Properties().Where(p => p.Name != "type" && serialized.All(f => f.Name != p.Name)))
            {
                Debug.LogWarning($"Flowchart {flowchart.GetName()}: {command.GetType().Name} has no field {unknown.Name}");
            }

            foreach (var field in serialized.Where(f => fields[f.Name] != null).OrderBy(f => ElementType(f.FieldType) == typeof(Block)))
            {
                var element = ElementType(field.FieldType);
                var token = fields[field.Name];
                if (!typeof(UnityEngine.Object).IsAssignableFrom(element))
                {
                    field.SetValue(command, token.ToObject(field.FieldType, UnitySerializer.Serializer()));
                    continue;
                }

                var target = serialized.Select(f => f.GetValue(command)).OfType<Flowchart>().FirstOrDefault() ?? flowchart;
                if (token is JArray names)
                {
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                    foreach (var name in names)
                    {
                        list.Add(Resolve(element, (string)name, target));
                    }

                    field.SetValue(command, field.FieldType.IsArray ? list.GetType().GetMethod("ToArray").Invoke(list, null) : list);
                }
                else
                {
                    field.SetValue(command, Resolve(element, (string)token, target));
                }
            }
        }

        static Type ElementType(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : t;
        }

        /// <summary>The object a name stands for: a block of the flowchart, a scene object (inactive ones too), else a data asset or prefab.</summary>
        internal static UnityEngine.Object Resolve(Type type, string name, Flowchart flowchart)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            if (type == typeof(Block))
            {
                return flowchart.FindBlock(name);
            }

            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                foreach (GameObject go in Engine.FindObjects(typeof(GameObject), true))
                {
                    if (go.name == name)
                    {
                        var found = type == typeof(GameObject) ? go : (UnityEngine.Object)go.GetComponent(type);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
            }

            return DataAssets.Resolve(type, name);
        }
    }
}
