/*
 * Lenient readers for tables produced by JSON decoding. Each Opt method catches any exception from
 * the lookup or cast and returns the fallback. HashtableUtil does the same for untyped values by
 * checking for the key explicitly.
 */
using System;
using System.Collections;
namespace Evsarix
{
			public static class HashTableUtilExtension
			{
				
				public static string OptString (this Hashtable table, string key, string fallback = null)
				{
					try {
						// A missing key yields null, not the fallback, because the indexer returns
						// null and null casts to string. Only a non-string value or a null table
						// gives the fallback; for example, {"a":1.0} with key "a" returns the
						// fallback.
						return (string)table [key];
					} catch {
						return fallback;
					}
				}

				public static int? OptInt (this Hashtable table, string key, int? fallback = null)
				{
					try {
						// The unbox succeeds only for a boxed double, which is then truncated: 3.9
						// gives 3. A missing key or a boxed int gives the fallback.
						return (int)(System.Double)table [key];
					} catch {
						return fallback;
					}
				}

				public static long? OptLong (this Hashtable table, string key, long? fallback = null)
				{
					try {
						return (long)(System.Double)table [key];
					} catch {
						return fallback;
					}
				}

				public static bool? OptBool (this Hashtable table, string key, bool? fallback = null)
				{
					try {
						// Only a boxed bool works. A missing key unboxes null and throws, so the
						// fallback is returned.
						return (bool)table [key];
					} catch {
						return fallback;
					}
				}

				public static double? OptDouble(this Hashtable table,string key,double? fallback = null)
				{
						try
						{
								return (double)table[key];
						}
						catch
						{
								return fallback;
						}
				}


				public static Hashtable OptTable (this Hashtable table, string key, Hashtable fallback = null)
				{
					try {
						// Uses "as", so a missing key or a non-table value returns null rather
						// than the fallback. The fallback is used only when the table itself is
						// null.
						return table [key] as Hashtable;
					} catch {
						return fallback;
					}
				}

				public static ArrayList OptArray (this Hashtable table, string key, ArrayList fallback = null)
				{
					try {
						// Same rule as OptTable: a missing or non-list value returns null, not the
						// fallback.
						return table [key] as ArrayList;
					} catch {
						return fallback;
					}
				}
			}

			public class HashtableUtil
			{

				public HashtableUtil ()
				{
				}

				public static object OptValue (Hashtable hash, string key, object fallback)
				{
					// Unlike the extension methods, a key mapped to null returns that null; only a
					// missing key or a null table gives the fallback.
					if (hash == null) {
						return fallback;
					}
					if (hash.ContainsKey (key)) {
						return hash [key];
					} else {
						return fallback;
					}
				}
				public static object OptValue (Hashtable hash, string key)
				{
					return OptValue (hash, key, null);
				}
			}
		}
