/*
 * Exposes the tag that is selected in a Map as a component with categorized, editable properties,
 * such as a PropertyGrid shows. Each getter and setter goes to
 * map.tags.tagsList[map.tags.selectedIndex] on every access, so it always follows the current
 * selection, and the selected index must be valid before any property is read. ValueTypeConverter
 * gives the Type property a closed drop-down list filled from the map's known tag types.
 */
using System;
using System.ComponentModel;

namespace Dark
{
    public class DetailsControl : Component
    {
        Map map;
        public DetailsControl(Map map) {
            this.map = map;
        }
        [Category("Meta"),
        Description("")]
        public int MetaOffset {
            get { return map.tags.tagsList[map.tags.selectedIndex].MetaOffset; }
            // The setter moves RawMetaOffset by the same amount as MetaOffset, so the two keep
            // their distance. For example, MetaOffset 1000 and RawMetaOffset 1200, set to 1100,
            // give RawMetaOffset 1300. The delta uses the old MetaOffset, so it must be applied
            // before MetaOffset is assigned.
            set { map.tags.tagsList[map.tags.selectedIndex].RawMetaOffset += value - map.tags.tagsList[map.tags.selectedIndex].MetaOffset; map.tags.tagsList[map.tags.selectedIndex].MetaOffset = value; }
        }
        [Category("Meta"),
        Description("")]
        public int MetaSize {
            get { return map.tags.tagsList[map.tags.selectedIndex].MetaSize; }
            set { map.tags.tagsList[map.tags.selectedIndex].MetaSize = value; }
        }
        [Category("Misc"),
        Description("")]
        public int Ident {
            get { return map.tags.tagsList[map.tags.selectedIndex].Ident; }
            set { map.tags.tagsList[map.tags.selectedIndex].Ident = value; }
        }
        [Category("Misc"),
        Description(""), 
        TypeConverterAttribute(typeof(ValueTypeConverter))]
        public string Type
        {
            get { return map.tags.tagsList[map.tags.selectedIndex].Type; }
            // A value that is not exactly four characters long is ignored without any error.
            set { if(value.Length == 4) map.tags.tagsList[map.tags.selectedIndex].Type = value; }
        }
        /// <summary>
        /// This is internal, so ValueTypeConverter can read it even though it is not listed as a
        /// public property. Each call copies tagTypes into a new array.
        /// </summary>
        internal string[] MapTagTypes
        {
            get { return map.tags.tagTypes.ToArray(); }
        }
        [Category("Misc"),
        Description("")]
        public string Path {
            get { return map.tags.tagsList[map.tags.selectedIndex].Path; }
            set { map.tags.tagsList[map.tags.selectedIndex].Path = value; }
        }
    }

    public class ValueTypeConverter : TypeConverter
    {
        /// <summary>
        /// The context instance is the DetailsControl being edited, so the list always matches that
        /// control's map.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            DetailsControl dc = (context.Instance as DetailsControl);
            String[] tagTypes = dc.MapTagTypes;
            return new TypeConverter.StandardValuesCollection(tagTypes);
        }
        public override Boolean GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        /// <summary>
        /// Returning true limits Type to the listed values, so free text is not accepted.
        /// </summary>
        public override Boolean GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
