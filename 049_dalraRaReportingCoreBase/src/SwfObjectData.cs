/*
 * Pairs an SwfObject with values for its variables and rows of data for its fields, and renders
 * them all as plain text. Variables and Fields are taken from the SwfObject at construction,
 * variable values are kept in a dictionary, and DataRows must be assigned before ToString is
 * called.
 */
using System.Collections.Generic;
using System.Text;

namespace dalraRa.ReportingCoreBase
{
	public class SwfObjectData
	{
		public SwfObjectData(SwfObject swfObject)
		{
			m_swf = swfObject;
			Variables = m_swf.Variables;
			Fields = m_swf.Fields;
		}

		public void SetVariableValue(string varName, string varValue)
		{
			m_variables2Values[varName] = varValue;
		}

		public string GetVariableValue(string varName)
		{
			// Throws KeyNotFoundException for a variable that was never set. ToString looks up
			// every variable the same way, so each one needs a value first.
			return m_variables2Values[varName];
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(m_swf.Source.FileName);
			foreach(string variable in Variables)
			{
				string value = (string)m_variables2Values[variable];
				sb.AppendFormat("{0} = {1}\n", variable, value);
			}

			foreach(FieldReference fr in Fields)
				sb.AppendFormat("{0,-20}\t", fr.ToString());
			sb.AppendLine();

			// Each row's values are read through the SwfObject's Fields, padded to 20 characters
			// and tab-separated so they line up under the header.
			for (int i = 0; i < DataRows.Length; i++)
			{
				foreach (FieldReference fr in m_swf.Fields)
				{
					object value = DataRows[i].GetValue(fr);
					sb.AppendFormat("{0,-20}\t", value);
				}
				sb.AppendLine();
			}
			return sb.ToString();
		}

		SwfObject m_swf;
		Dictionary<string, string> m_variables2Values = new Dictionary<string, string>();

		#region public props

		public IEnumerable<string> Variables { get; private set; }

		public IEnumerable<FieldReference> Fields { get; private set; }

		public DataRecord[] DataRows { get; set; }
		#endregion
	}
}
