namespace CS_Fill_UDA_From_Excel
{
    public static class Constants
    {
        /// <summary>
        /// ReadExcelFile keeps no row before this one; row 1 holds the column titles.
        /// </summary>
        public const int FIRST_EXCEL_ROW_NO = 2;

        /// <summary>
        /// The parameter combo's first entry, meaning no parameter, and its last entry, which adds
        /// a template.
        /// </summary>
        public const string paramStartString = "None";
        public const string paramEndString = "Add template...";

        /// <summary>
        /// The sign combo's entries, in the order of signType.
        /// </summary>
        public static readonly string[] signStrings = { "=", ">", "<", ">=", "<=" };

        public enum signType { EQ, GT, LT, GE, LE }

        // The values of the parameter enums are the parameter combo's indexes: NONE is the start
        // entry, then one member a parameter, and TEMPLATE stands for every template.
        public enum paramTypePart { NONE, PROFILE, MATERIAL, CLASS, NAME, THICKNESS, HEIGHT, LENGTH, FINISH, CAST_UNIT_POS, ASSEMBLY_POS, PART_POS, CAST_UNIT_TYPE, TEMPLATE }

        public enum paramTypeBoltGroup { NONE, BOLT_STANDARD, BOLT_TYPE, THREAD_IN_MATERIAL, TEMPLATE }

        public enum paramTypeRefObject { NONE, TEMPLATE }

        public enum paramTypeAssembly { NONE, NAME, PROFILE, ASSEMBLY_POS, PREFIX, TEMPLATE }

        /// <summary>
        /// The parameter names for display, by object type (part, bolt group, reference object,
        /// assembly), in enum order without NONE and TEMPLATE.
        /// </summary>
        public static readonly string[][] paramStrings =
        {
            new[]
            {
                "Profile", "Material", "Class", "Name", "Thickness", "Height", "Length", "Finish",
                "Cast unit position", "Assembly position", "Part position", "Cast unit type"
            },
            new[] { "Bolt standard", "Bolt type", "Thread in material" },
            new string[0],
            new[] { "Name", "Profile", "Assembly position", "Prefix" }
        };
    }
}
