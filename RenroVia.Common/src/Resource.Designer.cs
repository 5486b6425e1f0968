#pragma warning disable 1591

namespace RenroVia.Common {
	[System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource : global::_Microsoft.Android.Resource.Designer.Resource {
		public Resource() : base()
		{
		}
	}
}
#pragma warning restore 1591
