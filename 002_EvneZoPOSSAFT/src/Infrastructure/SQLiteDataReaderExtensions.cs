/*
 * Extension methods that read a SQLiteDataReader column by ordinal and turn a database NULL into a
 * fallback. The fallback is a default the caller supplies, null for the nullable variants, or
 * default(T) for enums. Non-NULL values go straight to the reader's typed getters, except strings
 * and enums, which go through their text.
 */
using System;
using System.Data.SQLite;

namespace EvneZo.POS.SAFT.Infrastructure
{
    public static class SQLiteDataReaderExtensions
    {
        /// <summary>
        /// defaultString is returned only for NULL; an empty text column still returns an empty
        /// string.
        /// </summary>
        public static string GetStringOrDefault(this SQLiteDataReader reader, int index, string defaultString = null)
        {
            if (reader.IsDBNull(index))
            {
                return defaultString;
            }

            // Non-string columns, such as numbers, are converted with Convert.ToString instead of
            // GetString, so an integer 5 becomes "5".
            return reader.GetFieldType(index) != typeof(string) ? Convert.ToString(reader.GetValue(index)) : reader.GetString(index);
        }

        public static int GetIntOrDefault(this SQLiteDataReader reader, int index, int defaultInt = 0)
        {
            if (!reader.IsDBNull(index))
            {
                return reader.GetInt32(index);
            }

            return defaultInt;
        }

        public static int? GetIntOrNull(this SQLiteDataReader reader, int index)
        {
            int? result = null;
            if (!reader.IsDBNull(index))
            {
                result = reader.GetInt32(index);
            }

            return result;
        }

        public static DateTime? GetDateTimeOrNull(this SQLiteDataReader reader, int index)
        {
            DateTime? result = null;
            if (!reader.IsDBNull(index))
            {
                result = reader.GetDateTime(index);
            }

            return result;
        }

        public static T GetEnum<T>(this SQLiteDataReader reader, int index)
        {
            if (!reader.IsDBNull(index))
            {
                // The stored value's text is parsed as T, so either a member name or a number
                // works; a stored 2 gives the enum value 2 even if no member is defined for it.
                return (T)Enum.Parse(typeof(T), reader.GetValue(index).ToString());
            }

            // NULL gives default(T), which for an enum is the value 0.
            return default(T);
        }

        public static decimal GetDecimalOrDefault(this SQLiteDataReader reader, int index, decimal defaultDec = 0)
        {
            if (!reader.IsDBNull(index))
            {
                return reader.GetDecimal(index);
            }

            return defaultDec;
        }


        public static decimal? GetDecimalOrNull(this SQLiteDataReader reader, int index)
        {
            decimal? result = null;
            if (!reader.IsDBNull(index))
            {
                result = reader.GetDecimal(index);
            }

            return result;
        }

        public static bool GetBooleanOrDefault(this SQLiteDataReader reader, int index, bool defaultBool = false)
        {
            if (!reader.IsDBNull(index))
            {
                return reader.GetBoolean(index);
            }
                        
            return defaultBool;
        }

        public static bool? GetBooleanOrNull(this SQLiteDataReader reader, int index)
        {
            bool? result = null;
            if (!reader.IsDBNull(index))
            {
                result = reader.GetBoolean(index);
            }

            return result;
        }
    }
}
