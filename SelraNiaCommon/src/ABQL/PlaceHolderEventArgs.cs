/*
 * Holds one placeholder's settings, parsed from a pipe-separated argument string, plus a settable
 * Value.
 */
using System;

namespace SelraNia.Common.ABQL
{
	
	public class PlaceHolderEventArgs:EventArgs
	{
		private readonly PlaceHolderType type;
		private readonly string[] args;
		private readonly string caption;
		private readonly string title;
		private readonly bool quote;
		private string val;

		internal PlaceHolderEventArgs():base()
		{
			type = PlaceHolderType.Text;
			args = null;
			caption = null;
			title = null;
			quote = false;
		}

		
		/// <summary>
		/// Fields go by position: type, default value, backslash-separated args, caption, title,
		/// then options. Example: Text|abc|x\y|Name||Quote gives type Text, Value abc, Args x and
		/// y, Caption Name, Title left null because it is blank, and Quote true. A null string
		/// keeps the defaults, and an empty one yields type Text.
		/// </summary>
		internal PlaceHolderEventArgs(string argsStr):this()
		{
			if(argsStr == null)
			{
				return;
			}
			
			string[] parameters = argsStr.Split('|');
			for(int i=0;i<parameters.Length;i++)
			{
				ArgsOrder order = (ArgsOrder)i;
				switch(order)
				{
					case ArgsOrder.Type:
						try
						{
							if(parameters[i].Trim().Length > 0)
							{
								type = (PlaceHolderType)Enum.Parse(typeof(PlaceHolderType),parameters[i],true);
							}
							else
							{
								type = PlaceHolderType.Text;
							}
						}
						catch(ArgumentException)
						{
							
							throw new ABQLException(ABQLErrors.AbqlBadPlaceholderType,new string[]{parameters[i]});
						}
						break;
					case ArgsOrder.DefaultValue:
						val = parameters[i];
						break;
					case ArgsOrder.Args:
						args = parameters[i].Split('\\');
						break;
					case ArgsOrder.Caption:
						if(parameters[i].Trim().Length > 0)
						{
							caption = parameters[i];
						}
						break;
					case ArgsOrder.Title:
						if(parameters[i].Trim().Length > 0)
						{
							title = parameters[i];
						}
						break;
					// Covers Options and every position beyond it, so any number of options may
					// follow; each must name an ArgsOptions member.
					default:
					{
						ArgsOptions op;
						try
						{
							op = (ArgsOptions)Enum.Parse(typeof(ArgsOptions),parameters[i],true);
						}
						catch(ArgumentException)
						{
							
							throw new ABQLException(ABQLErrors.AbqlUnrecognizedPlaceholderOption,new string[]{parameters[i]});
						}
						switch(op)
						{
							case ArgsOptions.Quote:
								quote = true;
								break;
						}
						break;
					}
				}
			}
		}

		public PlaceHolderType PlaceHolderType{get{return type;}}
		public string[] Args{get{return args;}}
		public string Caption{get{return caption;}}
		public string Title{get{return title;}}
		public bool Quote{get{return quote;}}
		/// <summary>
		/// The only mutable member. It starts as the parsed default value, or null.
		/// </summary>
		public string Value{get{return val;}set{val = value;}}
		private enum ArgsOrder
		{
			Type = 0,
			DefaultValue = 1,
			Args = 2,
			Caption = 3,
			Title = 4,
			Options = 5
		}
		private enum ArgsOptions
		{
			
			Quote = 0
		}
	}

}
