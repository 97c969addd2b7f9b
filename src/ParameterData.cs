using System;

namespace CS_Fill_UDA_From_Excel
{
    /// <summary>
    /// One matching condition: the object parameter, its sign, the template name when the
    /// parameter is a template, and the index chosen in the parameter combo.
    /// </summary>
    public class ParameterData
    {
        /// <summary>
        /// One of the paramType enums; its name (PROFILE, LENGTH, ...) is the report property that
        /// is matched when there is no template name.
        /// </summary>
        public Enum parameter;
        public Constants.signType signType;
        public string templateName;
        public int selectedItem;

        public ParameterData(Constants.paramTypePart parameter, Constants.signType sign, string templateName, int selectedItem)
            : this((Enum)parameter, sign, templateName, selectedItem)
        {
        }

        public ParameterData(Constants.paramTypeBoltGroup parameter, Constants.signType sign, string templateName, int selectedItem)
            : this((Enum)parameter, sign, templateName, selectedItem)
        {
        }

        public ParameterData(Constants.paramTypeRefObject parameter, Constants.signType sign, string templateName, int selectedItem)
            : this((Enum)parameter, sign, templateName, selectedItem)
        {
        }

        public ParameterData(Constants.paramTypeAssembly parameter, Constants.signType sign, string templateName, int selectedItem)
            : this((Enum)parameter, sign, templateName, selectedItem)
        {
        }

        public ParameterData()
        {
        }

        private ParameterData(Enum parameter, Constants.signType sign, string templateName, int selectedItem)
        {
            this.parameter = parameter;
            signType = sign;
            this.templateName = templateName;
            this.selectedItem = selectedItem;
        }
    }
}
