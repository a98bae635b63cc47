// Stand-in for the SVG Importer asset (namespace SVGImporter): the scripts only import the namespace, which this type provides.
namespace SVGImporter {
	public class SVGAsset : UnityEngine.Object {}
}
