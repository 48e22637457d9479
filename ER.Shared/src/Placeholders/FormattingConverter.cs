using System;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;

namespace ER.Shared.Placeholders
{
	/// <summary>
	/// Shows enum members by their Description text in the property grid and reads that text back.
	/// Members without a Description use their own names.
	/// </summary>
	public class FormattingConverter : EnumConverter
	{
		private Type m_enumType;

		public FormattingConverter(Type type) : base(type)
		{
			m_enumType = type;
		}
		/// <summary>
		/// Accepts only strings; EnumConverter would also accept other source types.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context,
			Type sourceType) 
		{
			return sourceType == typeof(string);
		}

		/// <summary>
		/// Indicates whether this converter can convert the 
		/// object to the specified destination type using the 
		/// context.
		/// </summary>
		/// <param name="context">
		/// An <see cref="ITypeDescriptorContext"/> that provides 
		/// a format context.
		/// </param>
		/// <param name="destinationType">The <see cref="Type"/> 
		/// to convert the value to.</param>
		/// <returns>true if this converter can perform the 
		/// conversion; otherwise, false.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, 
			Type destinationType) 
		{
			return destinationType == typeof(string);
		}

		/// <summary>
		/// Converts the given value object to the specified type, 
		/// using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that 
		/// provides a format context.</param>
		/// <param name="culture">The <see cref="CultureInfo"/>  to use as the 
		/// current culture.</param>
		/// <param name="value">The <see cref="Object"/> to convert.</param>
		/// <returns>An <see cref="Object"/> that represents the converted 
		/// value.</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, 
			CultureInfo culture, object value) 
		{
		

			// Looks for a member whose Description equals the text exactly and case-sensitively;
			// the first match wins if two share a text.
			FieldInfo[] fiSett = this.m_enumType.GetFields();
			foreach(FieldInfo fi in fiSett)
			{
				DescriptionAttribute da =
					(DescriptionAttribute)Attribute.GetCustomAttribute(fi,
					typeof(DescriptionAttribute));
				if(da != null && (string)value == da.Description)
				{
					return Enum.Parse(this.m_enumType, fi.Name);
				}
			}

			// With no matching Description the text is parsed as a member name, so "Foo" selects
			// Foo; unknown text throws.
			return Enum.Parse(this.m_enumType, (string)value);
		}

		/// <summary>
		/// Converts the given value object to the specified type, 
		/// using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that 
		/// provides a format context.</param>
		/// <param name="culture">An optional <see cref="CultureInfo"/>. If not 
		/// supplied, the current culture is assumed.</param>
		/// <param name="value">The <see cref="Object"/> to convert.</param>
		/// <param name="destinationType">The <see cref="Type"/> to convert the 
		/// value parameter to.</param>
		/// <returns>An <see cref="Object"/> that represents the converted value.
		/// </returns>
		public override object ConvertTo(ITypeDescriptorContext context, 
			CultureInfo culture, object value, Type destinationType) 
		{
			// A value that is no member gives a null name, and the lookup throws.
			DescriptionAttribute da = 
				(DescriptionAttribute)Attribute.GetCustomAttribute(
				this.m_enumType.GetField(Enum.GetName(this.m_enumType, value)),
				typeof(DescriptionAttribute));
			if(da != null)
			{
				return da.Description;
			} 
			else
			{
				return value.ToString();
			}
		}
	}

}
