/*
 * Strongly typed access to the message strings in Resources.resx (neutral, Chinese) and
 * Resources.en-US.resx; the current UI culture picks the language.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace MIROVIA.CalriNex.QuickPass.Properties
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[DebuggerNonUserCode]
	[CompilerGenerated]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal Resources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					resourceMan = new ResourceManager("MIROVIA.CalriNex.QuickPass.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string MainForm_DeleteError
		{
			get
			{
				return ResourceManager.GetString("MainForm_DeleteError", resourceCulture);
			}
		}

		internal static string MainForm_DeletePrompt
		{
			get
			{
				return ResourceManager.GetString("MainForm_DeletePrompt", resourceCulture);
			}
		}

		internal static string MainForm_DeleteSuccess
		{
			get
			{
				return ResourceManager.GetString("MainForm_DeleteSuccess", resourceCulture);
			}
		}

		internal static string UploadForm_NoFile
		{
			get
			{
				return ResourceManager.GetString("UploadForm_NoFile", resourceCulture);
			}
		}

		internal static string UploadForm_UploadError
		{
			get
			{
				return ResourceManager.GetString("UploadForm_UploadError", resourceCulture);
			}
		}
	}
}
