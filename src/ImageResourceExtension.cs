/*
 * A XAML markup extension that turns its Source string into an image loaded from an embedded
 * resource; it returns null when Source is unset.
 */
using System;

using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace FamilyTree
{   
	[ContentProperty ("Source")]
	class ImageResourceExtension : IMarkupExtension
	{
		public string Source { get; set; }

		public object ProvideValue (IServiceProvider serviceProvider)
		{
			if (Source == null)
				return null;

			return ImageSource.FromResource (Source);
		}
	}
}
