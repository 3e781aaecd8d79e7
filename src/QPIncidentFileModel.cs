/*
 * Keeps the incident definitions and incident locations being edited, with the path they belong
 * to, and moves them to and from a plain text file. SaveToFile writes a definitions header
 * followed by each definition's ToString text, then a locations header followed by each location's
 * ToString text. LoadFromFile reads that layout line by line into new lists and swaps them in only
 * when every line is understood. Setting IncidentFilePath raises FilePathChanged, and Save writes
 * only when that path is not empty.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;


namespace QPIncidents
{
    /// <summary>
    /// 事件模型类，包含事件定义和事件地点两个数据成员，以及文件名
    /// 改为"可序列化"类
    /// </summary>
    [Serializable]
    public class QPIncidentFileModel
    {
        #region 字段

        /// <summary>
        /// An empty path means no file is chosen yet; Save then returns false.
        /// </summary>
        private string incidentFilePath;
        /// <summary>
        /// SaveToFile casts each element to QPIncidentDefinition, so any other element makes the
        /// save fail with false.
        /// </summary>
        private ArrayList incidentDefinitions;
        /// <summary>
        /// Elements are cast to QPIncidentLocation when saving, with the same effect for other
        /// types.
        /// </summary>
        private ArrayList incidentLocations;

        /// <summary>
        /// Raised on every set of IncidentFilePath, even when the value is unchanged.
        /// </summary>
        public event FilePathChangedDelegate FilePathChanged;
        #endregion

        #region 嵌套类
        public delegate void FilePathChangedDelegate( object sender, IncidentFilePathChangedEventArgs e );
		#endregion

		#region 构造器

		public QPIncidentFileModel()
		{
			IncidentDefinitions = new ArrayList();
            IncidentLocations = new ArrayList();
            // This set raises no event, since no handler can have subscribed yet.
            IncidentFilePath = "";
		}
		#endregion

		#region 属性

        public string IncidentFilePath
        {
          get
          {
            return incidentFilePath;
          }
          set
          {
            incidentFilePath = value;
            // With no subscribers the event field is null, so it must be checked before raising.
            if (FilePathChanged != null)
            {
              FilePathChanged( this, new IncidentFilePathChangedEventArgs( incidentFilePath ) );
            }
          }
        }

		/// <summary>
		/// 所有加载的事件定义
		/// </summary>
		public System.Collections.ArrayList IncidentDefinitions
		{
			get
			{ 
				return this.incidentDefinitions;
			}
			set
			{ 
				// Replacing the list is how LoadFromFile installs what it read.
				this.incidentDefinitions = value;
			}
		}

		/// <summary>
		/// 所有加载的事件地点
		/// </summary>
		public System.Collections.ArrayList IncidentLocations
		{
			get
			{ 
				return this.incidentLocations;
			}
			set
			{ 
				this.incidentLocations = value;
			}
		}
		#endregion

		#region 方法
        /// <summary>
        /// add incident definition
        /// </summary>
        /// <param name="definition">incident definition to add</param>
		public void AddIncidentDefinition(QPIncidentDefinition definition)
		{
			IncidentDefinitions.Add(definition);
		}

        /// <summary>
        /// remove the specified incident definition
        /// </summary>
        /// <param name="definition">the incident definition to remove</param>
        public void RemoveIncidentDefinition(QPIncidentDefinition definition)
		{
			// ArrayList.Remove drops only the first matching element and does nothing when there
			// is none.
			IncidentDefinitions.Remove(definition);
		}

        /// <summary>
        /// add incident location
        /// </summary>
        /// <param name="location">the incident location to add</param>
		public void AddIncidentLocation(QPIncidentLocation location)
		{
			IncidentLocations.Add(location);
		}

        /// <summary>
        /// remove the specified incident location
        /// </summary>
        /// <param name="location">the incident location to remove</param>
		public void RemoveIncidentLocation(QPIncidentLocation location)
		{
			IncidentLocations.Remove(location);
		}

		/// <summary>
		/// 将事件定义和事件地点保存到指定文件。
		/// </summary>
		/// <returns></returns>
		public bool Save()
		{
            // An empty path returns false without touching the disk.
            if (!this.IncidentFilePath.Equals(""))
            {
                return SaveToFile(this.IncidentFilePath);
            }
            else
            {
                // should not go here
                return false;
            }
		}

        /// <summary>
        /// save the incident file to specified file path
        /// </summary>
        /// <returns></returns>
        public bool SaveToFile(string filePath)
        {
            try
            {
                // Both branches leave an empty file, since FileMode.Create truncates an existing
                // one; no tail of older, longer content can remain.
                FileInfo fi = new FileInfo(filePath);
                FileStream fs;
                if (!fi.Exists)
                {
                    fs = fi.Create();
                }
                else
                {
                    fs = fi.Open(FileMode.Create);
                }
                // StreamWriter writes UTF-8 by default, the encoding LoadFromFile reads with.
                StreamWriter writer = new StreamWriter(fs);

                // An empty list writes no header at all; the loader then simply finds no lines for
                // that section.
                if (IncidentDefinitions.Count > 0)
                {
                    // WriteLine adds its own line break after the embedded one, so a blank line
                    // follows the header; the loader skips blank lines.
                    writer.WriteLine("incident definitions\r\n");
                    foreach (QPIncidentDefinition definition in IncidentDefinitions)
                    {
                        writer.WriteLine(definition.ToString());
                    }
                }

                if (IncidentLocations.Count > 0)
                {
                    writer.WriteLine("incident locations\r\n");
                    foreach (QPIncidentLocation location in IncidentLocations)
                    {
                        // A location's text already ends with a line break, so an empty line
                        // follows each location block.
                        writer.WriteLine(location.ToString());
                    }

                }

                // write to the file now
                writer.Flush();
                // Flush must come first: closing the stream itself does not push out text still
                // buffered in the writer.
                fs.Close();
                return true;
            } // end of try
            catch (System.Exception)
            {
                // Any failure, such as a bad path, no access or a wrongly typed element, is
                // reported only as false.
                return false;
            }
        }

        /// <summary>
        /// read the incident file from the specified file path, in the form SaveToFile writes it
        /// </summary>
        /// <returns>false when the file cannot be read as an incident file; the model then keeps
        /// what it had</returns>
        public bool LoadFromFile(string filePath)
        {
            try
            {
                // Reading fills these fresh lists; the model's own lists change only after the
                // last line is accepted.
                ArrayList definitions = new ArrayList();
                ArrayList locations = new ArrayList();
                // Stays null until a header line, so an incident line before any header ends in
                // the final else and rejects the file.
                ArrayList section = null;
                QPIncidentDefinition definition = null;
                QPIncidentLocation location = null;
                // ReadAllLines splits at "\r\n" and "\n" alike
                foreach (string fileLine in File.ReadAllLines(filePath, Encoding.UTF8))
                {
                    // Trimming removes the tab that QPIncidentLocation.ToString puts before each
                    // incident line.
                    string line = fileLine.Trim();
                    string[] words = line.Split(' ');
                    // The last word is the value on every line kind. An empty line splits into one
                    // empty word, so this is safe before the blank-line check.
                    string value = words[words.Length - 1];
                    if (line == "")
                    {
                        continue;
                    }
                    else if (line == "incident definitions")
                    {
                        section = definitions;
                    }
                    else if (line == "incident locations")
                    {
                        section = locations;
                    }
                    else if (section == definitions && words[0] == "incident")
                    {
                        // incident <type> "<name>" <colour>
                        int nameStart = line.IndexOf('"');
                        // Example: incident 3 "big crash" X gives type 3, name big crash and
                        // colour X; the name is cut between the first and last quote, so it may
                        // contain spaces.
                        definition = new QPIncidentDefinition(ParseInt(words[1]));
                        definition.Name = line.Substring(nameStart + 1, line.LastIndexOf('"') - nameStart - 1);
                        definition.ColorStr = value;
                        definitions.Add(definition);
                    }
                    else if (section == definitions && definition != null)
                    {
                        // The key is all text before the last space. "wait time deviation
                        // 00:01:00" gives the key "wait time deviation". A line without a space
                        // makes Substring throw, and the catch returns false.
                        switch (line.Substring(0, line.LastIndexOf(' ')))
                        {
                            case "wait time": definition.WaitTime = QPTime.Parse(value); break;
                            case "wait time deviation": definition.WaitTimeDeviation = QPTime.Parse(value); break;
                            case "lane": definition.Lane = ParseInt(value); break;
                            case "passing speed": definition.PassingSpeed = ParseInt(value); break;
                            case "opposing speed": definition.OpposingSpeed = ParseInt(value); break;
                            case "start time": definition.StartTime = QPTime.Parse(value); break;
                            case "end time": definition.EndTime = QPTime.Parse(value); break;
                            case "from sector": definition.FromSector = ParseInt(value); break;
                            case "to sector": definition.ToSector = ParseInt(value); break;
                            case "restriction": definition.Restriction = ParseInt(value); break;
                            default: return false;
                        }
                    }
                    else if (section == locations && words[0] == "link")
                    {
                        // The link name is everything after "link ", spaces included.
                        location = new QPIncidentLocation(line.Substring("link ".Length));
                        locations.Add(location);
                    }
                    else if (location != null && words[0] == "at" && words[2] == "at" && words[4] == "type"
                        && (words.Length == 6 || words.Length == 8 && words[6] == "lane"))
                    {
                        // at <time> at <distance> type <type> [lane <lane>]
                        location.AddFixedIncident(new QPFixedIncident(QPTime.Parse(words[1]), QPDistance.Parse(words[3]),
                            ParseInt(words[5]), words.Length == 8 ? ParseInt(value) : 0));
                    }
                    else if (location != null && words.Length == 3 && words[0].EndsWith("%") && words[1] == "type")
                    {
                        // <percentage>% type <type>
                        location.AddRandomIncident(new QPRandomIncident(double.Parse(words[0].TrimEnd('%'),
                            NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture), ParseInt(value)));
                    }
                    else
                    {
                        // One line of unknown form rejects the whole file.
                        return false;
                    }
                }
                // Loading leaves IncidentFilePath unchanged, so FilePathChanged is not raised
                // here.
                IncidentDefinitions = definitions;
                IncidentLocations = locations;
                return true;
            }
            catch (System.Exception)
            {
                // a line that does not read as its part of the file, or a file that cannot be read
                return false;
            }
        }

        /// <summary>
        /// read a whole number written with the invariant culture
        /// </summary>
        internal static int ParseInt(string text)
        {
            // Overflow or a non-number throws; LoadFromFile catches it and returns false.
            return int.Parse(text, CultureInfo.InvariantCulture);
        }

		#endregion

	}
}
