using UnityEngine;

/// <summary>
/// This class used to find data for prefedined drink
/// Attach this to the TG_Static.cs
/// </summary>
[CreateAssetMenu(fileName = "TG_PredefinedDrinkLibrarySO", menuName = "Scriptable Objects/Drinks/PredefinedDrink Library SO",order = 1)]
public class TG_PredefinedDrinkLibrarySO : ScriptableObjectLibraryBase<TG_ScriptablePredefinedDrink>
{
   public TG_ScriptablePredefinedDrink FindDrink(string key)
   {
      var valuesEnd = DataList.Count;
      
      for (var i = 0; i < valuesEnd; i++)
      {
         var value = DataList[i];

         if (value.drinkID == key)
         {
            return value;
         }
      }
      return null;
   }
}
