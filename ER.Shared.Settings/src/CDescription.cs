/*
 * Builds a text description from a list of parts that may nest: ToString walks the parts depth
 * first, appending each part's value and a space before moving on to its children.
 */
using System.Collections.Generic;
using System.Text;


namespace ER.Shared.Settings
{
	public class CDescription : List<IDescriptionPart>
	{
		#region Public interfaces

		public override string ToString()
		{
			StringBuilder result = new StringBuilder();
			foreach (IDescriptionPart descPart in this)
			{
				ComposeDescription(descPart, result);
			}

			return result.ToString();
		}

		#endregion

		/// <summary>
		/// Example: part A with children B and C, followed by part D, yields "A B C D ", with a
		/// trailing space.
		/// </summary>
		private void ComposeDescription(IDescriptionPart descPart, StringBuilder result)
		{
			result.Append(descPart.Value);
			result.Append(" ");

			if (descPart.Children == null)
				return;

			foreach (IDescriptionPart childDesc in descPart.Children)
			{
				ComposeDescription(childDesc, result);
			}
		}
	}

	/// <summary>
	/// A leaf part: Children always reads null and ignores any assignment.
	/// </summary>
	public class CDescriptionPartOperator : IDescriptionPart
	{
		private string m_strValue;

		public CDescriptionPartOperator(string strValue)
		{
			m_strValue = strValue;
		}

		public string Value
		{ get { return m_strValue; } }

		public CDescription Children
		{ get { return null; } set {} }
	}
}
