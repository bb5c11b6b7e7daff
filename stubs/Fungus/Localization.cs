// Stand-in for Fungus's Localization: sets the text of every localizable command from a localization table (Key, Description, Standard, one column a language).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fungus
{
    public interface ILocalizable
    {
        string GetStandardText();
        void SetStandardText(string standardText);
        string GetDescription();
        string GetStringId();
    }

    public class Localization : MonoBehaviour
    {
        protected Dictionary<string, ILocalizable> localizeableObjects = new Dictionary<string, ILocalizable>();

        /// <summary>Gives each localizable object the text of its key in the language's column, or the Standard text where there is none.</summary>
        public virtual void SetActiveLanguage(string[][] csv, string languageName)
        {
            if (csv == null || csv.Length == 0)
            {
                return;
            }

            var column = Array.IndexOf(csv[0], languageName);
            var objects = GetLocalizeableObjects();
            foreach (var row in csv.Skip(1))
            {
                var text = column > 2 && column < row.Length ? row[column] : "";
                if (string.IsNullOrEmpty(text) && row.Length > 2)
                {
                    text = row[2];
                }

                if (!string.IsNullOrEmpty(text) && objects.TryGetValue(row[0], out var localizable))
                {
                    localizable.SetStandardText(text);
                }
            }
        }

        /// <summary>Every localizable object of the scene's flowcharts, inactive ones too, by its string id.</summary>
        public virtual Dictionary<string, ILocalizable> GetLocalizeableObjects()
        {
            if (localizeableObjects.Count == 0)
            {
                foreach (Flowchart flowchart in Engine.FindObjects(typeof(Flowchart), true).ToList())
                {
                    flowchart.Load();
                }

                foreach (var localizable in Engine.FindObjects(typeof(Component), true).OfType<ILocalizable>())
                {
                    localizeableObjects[localizable.GetStringId()] = localizable;
                }
            }

            return localizeableObjects;
        }
    }
}
