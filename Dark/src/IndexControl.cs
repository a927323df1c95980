/*
 * Exposes map.index values as properties for a property grid, grouped by Category and described by
 * Description attributes. Getters read map.index directly and setters write it, so edits take
 * effect on the map object at once.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Dark
{
	/// <summary>
	/// This class is used for viewing and modifying the index data
	/// </summary>
	public class IndexControl : System.ComponentModel.Component
	{
		/// <summary>
		/// Exposes map.index to a property grid. The two constant setters and ObjectIndexPointer's
		/// recompute the derived values; PrimaryMagic, SecondaryMagic and OffsetOfObjectIndex have
		/// no setters.
		/// </summary>
		private Map map;

		public IndexControl(Map map)
		{
			this.map = map;
		}

		[Description("A number used in the calculation of the primary magic"), Category("Primary Magic")]
		public int PrimaryMagicConstant
		{
			get { return map.index.primaryMagicConstant; }
			set 
			{
				map.index.primaryMagicConstant = value;
				// For example, a constant of 0x1000 with indexOffset 0x800 gives 0x1000 - 0x820 =
				// 0x7E0. primaryMagic is recomputed only by this setter.
				map.index.primaryMagic = map.index.primaryMagicConstant - (map.header.indexOffset + 32);
			}
		}

		[Description("Is the result of PrimaryMagicConstant - (IndexOffset + 32). Value is used when finding data within the map"), Category("Primary Magic")]
		public int PrimaryMagic
		{
			get { return map.index.primaryMagic; }
		}

		[Description("A number used to find the offset at which the objects begins"), Category("Objects")]
		public int ObjectIndexPointer
		{
			get { return map.index.objectIndexPointer; }
			set 
			{
				map.index.objectIndexPointer = value;
				// Uses the current primaryMagic, so when both change, set PrimaryMagicConstant
				// first; changing it later does not refresh this value. For example, pointer
				// 0x2000 with primaryMagic 0x7E0 gives 0x1820.
				map.index.offsetOfObjectIndex = map.index.objectIndexPointer - map.index.primaryMagic;
			}
		}

		[Description("The offset at which the objects begins"), Category("Objects")]
		public int OffsetOfObjectIndex
		{
			get { return map.index.offsetOfObjectIndex; }
		}

		[Category("Misc"), Description("The ID of the scnr tag")]
		public int ScnrID
		{
			get { return map.index.scnrID; }
			set { map.index.scnrID = value; }
		}	
	
		[Category("Misc"), Description("The first ID, usually the matg's")]
		public int FirstID
		{
			get { return map.index.firstID; }
			set { map.index.firstID = value; }
		}
		
		/// <summary>
		/// Like ScnrID and FirstID, this is a plain store with no dependent values.
		/// </summary>
		[Description("The total amount of objects"), Category("Objects")]
		public int ObjectCount
		{
			get { return map.index.objectCount; }
			set { map.index.objectCount = value; }
		}

		[Category("Secondary Magic"), Description("A number used in the calculation of the secondary magic")]
		public int SecondaryMagicConstant
		{
			get { return map.index.secondaryMagicConstant; }
			set
			{
				map.index.secondaryMagicConstant = value;
				// metaStart is the derived indexOffset + indexSize; for example, 0x5000 - 0x3000 =
				// 0x2000.
				map.index.secondaryMagic  = map.index.secondaryMagicConstant - map.header.metaStart;
			}
		}

		[Category("Secondary Magic"), Description("Is the result of SecondaryMagicConstant - MetaStart. Value is used when finding data within the map")]
		public int SecondaryMagic
		{
			get { return map.index.secondaryMagic; }
		}
	}
}
