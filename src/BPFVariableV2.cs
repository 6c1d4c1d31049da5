/*
 * Turns a Variable's values into member selections plus a display string: after the null checks,
 * each value with text contributes its first text entry, which the context's factory turns into a
 * selection and which is appended in quotes, separated by semicolons.
 */
using System;
using System.Text;
using FPMXLClient.Actions.Data.Proxy;
using FPMXLClient.ExceptionsHandling;
using FPMXLClient.OlapUtilities.Interface;
using FPMXLClient.OlapUtilities.Variables;
using FPMXLClient.Common;

namespace FPMXLClient
{
	class BPFVariableV2 : BPFVariable
	{
		/// <summary>
		/// Check if all parameters have values
		/// </summary>
		/// <param name="variable">Variable</param>
		protected void CheckVariableParam(Variable variable)
		{
			if (variable == null)
			{
				throw new ArgumentNullException("variable");
			}

			// Checked parent first, so each test dereferences only an object already checked for
			// null.
			if (variable.Values == null)
			{
				throw new ArgumentNullException("variable.Values");
			}

			if (variable.Values.Value == null)
			{
				throw new ArgumentNullException("variable.Values.Value");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BPFVariableV2"/> class.
		/// </summary>
		/// <param name="variable">Variable</param>
		public BPFVariableV2(Variable variable)
		{
			CheckVariableParam(variable);

			var displayName = new StringBuilder();
			IVariableMemberSelectionFactory factory = ContextObject.Get<IVariableMemberSelectionFactory>();
			
			foreach (Value value in variable.Values.Value)
			{
				if(value.Text != null)
				{
					// Only the first entry counts; an empty Text throws here.
					String text = value.Text[0];
					if (displayName.Length > 0)
					{
						displayName.Append(";");
					}
					// Values A and B give "A";"B", and with no text values the string stays empty.
					displayName.Append("\"").Append(text).Append("\"");
					IVariableMemberSelection variableMemberSelection = factory.CreateMemberSelection(text);
					Values.Add(variableMemberSelection);
				}
			}

			DisplayedValue = displayName.ToString();
			Name = variable.Name;
		}
	}
}
