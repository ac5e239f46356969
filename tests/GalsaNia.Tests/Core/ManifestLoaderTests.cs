/*
 * Tests the manifest loader. Each top-level manifest element goes to the loader registered under
 * its name, and elements with no loader are skipped. Handle loads lazily through an enumerator,
 * accepts bytes or text, and rejects any other data type.
 */
using System;
using System.Linq;
using System.Text;
using GalsaNia.Core.Resources;
using Xunit;

namespace GalsaNia.Tests.Core
{
	public class ManifestLoaderTests
	{
		/// <summary>
		/// Maps each item id to the integer in its size child, read only from child elements named
		/// "item".
		/// </summary>
		class ItemDefinitions : Definitions<string, int>, IGraphLoader
		{
			public void Load(IGraphSerializer element)
			{
				foreach (var item in element.GetChildNodes("item"))
					AddDefinition(item.GetAttribute("id"), int.Parse(item.GetChildNode("size").GetAttribute("value")));
			}
		}

		/// <summary>
		/// The manifest has two "items" blocks, and the second redefines "a" with 5. The "other"
		/// element inside the first block and the top-level "unknown" element should have no
		/// effect.
		/// </summary>
		const string Manifest = "<manifest><items><item id='a'><size value='2'/></item><item id='b'><size value='3'/></item><other/></items>" +
			"<unknown/><items><item id='a'><size value='5'/></item></items></manifest>";

		[Fact]
		public void Manifest_HandsEachElementToItsLoader()
		{
			var loader = new ManifestLoader(new XmlGraphSerializerFactory());
			var items = new ItemDefinitions();
			loader.AddLoader("items", items);

			loader.LoadManifest(Manifest);

			Assert.Equal(new[] { "a", "b" }, items.GetKeys().OrderBy(k => k));
			Assert.Equal(5, items.GetEntry("a"));
			Assert.True(items.Contains("b"));
			// 5 + 3 = 8 shows that "a" was overwritten, not stored twice.
			Assert.Equal(8, items.GetEntries().Sum());
			// Assert.Throws needs the exact type, so a missing key throws a plain Exception.
			Assert.Throws<Exception>(() => items.GetEntry("c"));
		}

		[Fact]
		public void HandleReadsBytesOrTextAndRefusesOtherData()
		{
			var loader = new ManifestLoader(new XmlGraphSerializerFactory());
			var items = new ItemDefinitions();
			loader.AddLoader("items", items);

			var fromBytes = loader.Handle(new ResourceDefinition(), Encoding.ASCII.GetBytes(Manifest));
			// Nothing has loaded until the first MoveNext; a single step loads the whole manifest,
			// and the second step reports the end.
			Assert.False(items.Contains("a"));
			Assert.True(fromBytes.MoveNext());
			Assert.Equal(5, items.GetEntry("a"));
			Assert.False(fromBytes.MoveNext());

			var other = new ItemDefinitions();
			// Registering "items" again routes the next manifest to the new loader.
			loader.AddLoader("items", other);
			loader.Handle(null, "<manifest><items><item id='z'><size value='1'/></item></items></manifest>").MoveNext();
			Assert.Equal(1, other.GetEntry("z"));
			var utf8 = Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes("<?xml version='1.0'?><manifest><items><item id='\u00fc'><size value='4'/></item></items></manifest>"));
			loader.Handle(null, utf8.ToArray()).MoveNext();
			Assert.Equal(4, other.GetEntry("\u00fc"));
			// The exception only appears on MoveNext, because the work runs lazily inside the
			// enumerator.
			Assert.Throws<ArgumentException>(() => loader.Handle(null, 42).MoveNext());
		}
	}
}
