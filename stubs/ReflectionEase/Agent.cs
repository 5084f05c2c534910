// Stand-in for the third-party ReflectionEase library, which no package registry serves: its
// Agent sets a named public property of an object from a string.
using System;
using System.Globalization;
using System.Reflection;

namespace ReflectionEase
{
   public class Agent
   {
      private readonly object target;

      public Agent(object target)
      {
         this.target = target;
      }

      /// <summary>
      /// Sets the target's public property, the value converted to the property's type (string,
      /// int, bool, ...). An unknown property throws.
      /// </summary>
      public void SetObjectProperty(string name, string value)
      {
         PropertyInfo property = this.target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
         if (property == null)
         {
            throw new MissingMemberException(this.target.GetType().Name, name);
         }

         property.SetValue(this.target, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture), null);
      }
   }
}
