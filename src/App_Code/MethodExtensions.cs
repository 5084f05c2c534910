using System;
using System.Text.RegularExpressions;
using System.Web;

namespace MethodExtensions
{
   /// <summary>
   /// Conversions of stored values (DataRow fields, ViewState entries) and string helpers used by
   /// the widgets.
   /// </summary>
   public static class Extensions
   {
      private static bool isNull(object value)
      {
         return value == null || value is DBNull;
      }

      /// <summary>
      /// Booleans as they are stored: true/false in any case, or the numbers 1 and 0.
      /// </summary>
      private static bool toBoolean(object value, bool nullValue)
      {
         if (isNull(value)) return nullValue;

         string text = value.ToString().Trim();
         if (text == "1") return true;
         if (text == "0") return false;

         return Convert.ToBoolean(value);
      }

      public static int NullToZero(this object value)
      {
         return isNull(value) ? 0 : Convert.ToInt32(value);
      }

      public static int NullToOne(this object value)
      {
         return isNull(value) ? 1 : Convert.ToInt32(value);
      }

      public static bool NullToTrueValue(this object value)
      {
         return toBoolean(value, true);
      }

      public static bool NullToFalseValue(this object value)
      {
         return toBoolean(value, false);
      }

      public static bool IsInteger(this string value)
      {
         int number;
         return int.TryParse(value, out number);
      }

      public static int ToInt32(this string value)
      {
         return int.Parse(value);
      }

      public static string UrlEncode(this string value)
      {
         return HttpUtility.UrlEncode(value);
      }

      public static string HtmlEncode(this string value)
      {
         return HttpUtility.HtmlEncode(value);
      }

      /// <summary>
      /// The text without its HTML tags.
      /// </summary>
      public static string StripHtml(this string value)
      {
         return Regex.Replace(value, "<[^>]*>", string.Empty);
      }

      /// <summary>
      /// At most length characters, cut at the last space within them so no word is split; a text
      /// with no such space is cut at length.
      /// </summary>
      public static string SubStringKeepWords(this string value, int length)
      {
         if (value.Length <= length) return value;

         int cut = value.LastIndexOf(' ', length);
         return value.Substring(0, cut > 0 ? cut : length);
      }

      /// <summary>
      /// The path with a leading "/".
      /// </summary>
      public static string Slash(this string value)
      {
         return value.StartsWith("/") ? value : "/" + value;
      }

      /// <summary>
      /// The path with a trailing "/".
      /// </summary>
      public static string SlashRight(this string value)
      {
         return value.EndsWith("/") ? value : value + "/";
      }
   }
}
