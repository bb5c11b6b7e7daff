// Stand-in for Fungus's Flowchart: its blocks and variables, built from the data file Data/Flowchart/<name>.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Fungus
{
    public class Flowchart : MonoBehaviour
    {
        /// <summary>The data file (Assets/Data/Flowchart/&lt;dataFile&gt;.json) this flowchart's blocks come from; empty: the object's name.</summary>
        public string dataFile;
        [SerializeField] protected string localizationId = "";

        protected readonly Dictionary<string, object> variables = new Dictionary<string, object>();
        bool loaded;

        /// <summary>A scene's flowcharts, inactive ones too, have their blocks once the scene is built, as its scene file holds them.</summary>
        static Flowchart()
        {
            Engine.SceneBuilt += _ =>
            {
                foreach (Flowchart flowchart in Engine.FindObjects(typeof(Flowchart), true).ToList())
                {
                    flowchart.Load();
                }
            };
        }

        public virtual string LocalizationId
        {
            get
            {
                Load();
                return localizationId;
            }
        }

        protected virtual void Awake()
        {
            Load();
        }

        public virtual string GetName()
        {
            return gameObject.name;
        }

        public virtual Block FindBlock(string blockName)
        {
            return Blocks().FirstOrDefault(b => b.BlockName == blockName);
        }

        public virtual void ExecuteBlock(string blockName)
        {
            var block = FindBlock(blockName);
            if (block == null)
            {
                Debug.LogError("Block " + blockName + " does not exist");
                return;
            }

            if (!ExecuteBlock(block))
            {
                Debug.LogWarning("Block " + blockName + " failed to execute");
            }
        }

        public virtual bool ExecuteBlock(Block block, int commandIndex = 0, Action onComplete = null)
        {
            if (block == null)
            {
                Debug.LogError("Block must not be null");
                return false;
            }

            if (block.gameObject != gameObject)
            {
                Debug.LogError("Block must belong to the same gameobject as this Flowchart");
                return false;
            }

            if (block.IsExecuting())
            {
                Debug.LogWarning(block.BlockName + " cannot be called again as it is already executing.");
                return false;
            }

            StartCoroutine(block.Execute(commandIndex, onComplete));
            return true;
        }

        public virtual bool ExecuteIfHasBlock(string blockName)
        {
            var block = FindBlock(blockName);
            return block != null && ExecuteBlock(block);
        }

        public virtual void StopAllBlocks()
        {
            foreach (var block in Blocks())
            {
                block.Stop();
            }
        }

        public virtual bool HasExecutingBlocks()
        {
            return Blocks().Any(b => b.IsExecuting());
        }

        public virtual List<Block> GetExecutingBlocks()
        {
            return Blocks().Where(b => b.IsExecuting()).ToList();
        }

        /// <summary>
        /// A set here adds the key when the flowchart has no variable of that name, and
        /// SetStringVariable does the same; Fungus's setters change only a variable the flowchart
        /// already declares, of the matching type.
        /// </summary>
        public virtual void SetIntegerVariable(string key, int value)
        {
            Variables[key] = value;
        }

        public virtual int GetIntegerVariable(string key)
        {
            return Variables.TryGetValue(key, out var v) && v is int i ? i : 0;
        }

        public virtual void SetStringVariable(string key, string value)
        {
            Variables[key] = value;
        }

        /// <summary>Replaces each {$name} with the value of the flowchart's variable of that name.</summary>
        public virtual string SubstituteVariables(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return input;
            }

            return Regex.Replace(input, @"\{\$(.*?)\}",
                m => Variables.TryGetValue(m.Groups[1].Value, out var v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : m.Value);
        }

        Dictionary<string, object> Variables
        {
            get
            {
                Load();
                return variables;
            }
        }

        Block[] Blocks()
        {
            Load();
            return GetComponents<Block>();
        }

        /// <summary>Builds the blocks, commands and variables from the data file, once, for a flowchart that has no blocks yet.</summary>
        internal void Load()
        {
            if (loaded)
            {
                return;
            }

            loaded = true;
            var path = Path.Combine(Application.dataPath, "Data", "Flowchart", (string.IsNullOrEmpty(dataFile) ? GetName() : dataFile) + ".json");
            // Because loaded is set first, a flowchart whose file is missing, or which already
            // holds Block components, is never read again; in Fungus the blocks come only from the
            // scene, never from a file.
            if (GetComponent<Block>() != null || !File.Exists(path))
            {
                return;
            }

            var json = JObject.Parse(File.ReadAllText(path));
            localizationId = (string)json["localizationId"] ?? localizationId;
            FlowchartData.Build(this, json, variables);
        }
    }
}
