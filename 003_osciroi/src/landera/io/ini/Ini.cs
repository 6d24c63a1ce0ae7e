/*
 * Keeps INI data in memory as an ordered list of named sections, each mapping string keys to
 * string values. Load fills the list from a file, Save writes it back in list order, and Merge
 * layers two instances into a new one. AddSection or SetSection picks the current section that
 * every GetValue overload reads.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace landera.io.ini {
	public sealed class IniSection
	{
		private string section_name;
		private Dictionary<string, string> parameters = new Dictionary<string, string>();

		public IniSection() {
		}

		public IniSection(string name) {
			section_name = name;
		}

		#region open properties
		public string name {
			get { return section_name; }
			set { section_name = value; }
		}

		public Dictionary<string, string> values {
			get { return parameters; }
		}

		#endregion

		#region methods
		public void AddString(string key, string val)
		{
			parameters[key] = val;
		}

		public string get_val(string key) {
			return parameters[key];
		}
		#endregion
	}
	
	public sealed class Ini
	{
		private List<IniSection> sections = new List<IniSection>();
		private static readonly char[] key_value_separator = new char[] {'='};

		public Ini() {
		}
		
		public List<IniSection> all_sections {
			get { return sections; }
		}

		#region methods
		IniSection cur_ini = null;
		/// <summary>
		/// Returns an existing section with the same name rather than adding a duplicate, and makes
		/// the result current either way.
		/// </summary>
		public IniSection AddSection(string section) {
			foreach (IniSection ini in sections) {
				if (ini.name == section) {
					cur_ini = ini;
					return ini;
				}
			}
			cur_ini = new IniSection(section);
			sections.Add(cur_ini);
			return cur_ini;
		}

		public IniSection SetSection(string tag) {
			foreach (IniSection ini in sections) {
				if (ini.name == tag) {
					cur_ini = ini;
					return cur_ini;
				}
			}
			// With no match the current section becomes null, so later GetValue calls fail.
			cur_ini = null;
			return cur_ini;
		}

		public string GetValue(string key) {
			try {
				return cur_ini.values[key];
			} catch (KeyNotFoundException e) {
				throw e;
			}
		}

		/// <summary>
		/// Only a missing key falls back to the default; with no current section the lookup still
		/// throws.
		/// </summary>
		public string GetValue(string key, string default_val) {
			try {
				return cur_ini.values[key];
			} catch (KeyNotFoundException) {
				return default_val;
			}
		}

		/// <summary>
		/// Any failure returns the default: a missing key, a non-numeric value such as "abc", or no
		/// current section.
		/// </summary>
		public int GetValue(string key, int default_val) {
			try {
				return int.Parse(cur_ini.values[key]);
			} catch (Exception) {
				return default_val;
			}
		}

		public void Save(string file_path, Encoding encoding) {
			using (StreamWriter writer = new StreamWriter(file_path, false, encoding)) {
				foreach (IniSection current_section in sections) {
					writer.WriteLine("[" + current_section.name + "]");
					foreach (string key in current_section.values.Keys) {
						writer.WriteLine(key + "=" + current_section.values[key]);
					}
					writer.WriteLine("");
				}
			}
		}

		/// <summary>
		/// Lines under two characters are skipped, as are lines that are neither a bracketed header
		/// nor contain '='. Every header adds a new section, so a repeated header yields two
		/// sections with one name.
		/// </summary>
		public void Load(string file_path, Encoding encoding) {
			IniSection cur_sect = null;
			sections.Clear();
			using (StreamReader reader = new StreamReader(file_path, encoding)) {
				string line;
				while ((line = reader.ReadLine()) != null) {
					if (line.Length >= 2) {
						if (line[0] == '[' && line[line.Length - 1] == ']') {
							cur_sect = new IniSection(line.Substring(1, line.Length - 2));
							sections.Add(cur_sect);
						} else if (line.Contains("=")) {
							// Splitting at the first '=' keeps later ones in the value, so "a=b=c"
							// gives key "a" and value "b=c"; nothing is trimmed.
							string[] p = line.Split(key_value_separator, 2);
							cur_sect.AddString(p[0], p[1]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Sections from layered come first, then new names from merged. Where both have a key in
		/// the same section, merged wins because AddString overwrites, and sections sharing a name
		/// fold into one.
		/// </summary>
		public static Ini Merge(Ini layered, Ini merged) {
			Ini result = new Ini();
			// merge old settings.
			foreach (IniSection sect in layered.all_sections) {
				IniSection res = result.AddSection(sect.name);
				foreach (string key in sect.values.Keys) {
					res.AddString(key, sect.values[key]);
				}
			}
			foreach (IniSection sect in merged.all_sections) {
				IniSection res = result.AddSection(sect.name);
				foreach (string key in sect.values.Keys) {
					res.AddString(key, sect.values[key]);
				}
			}
			return result;
		}
		#endregion
	}
}
