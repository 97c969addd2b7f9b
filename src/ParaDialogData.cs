/*
 * Holds the parameter settings of a dialog: a list of ParameterData entries, a first parameter
 * column number, extra parameter names and a shown flag. The main constructor can seed the list
 * with a default set, while the parameterless one leaves the list unset.
 */
using System;
using System.Collections.Generic;

namespace CS_Fill_UDA_From_Excel
{
    public class ParaDialogData
    {
        public List<ParameterData> _listOfParameterData;
        public int _firstParameterColumnNo;

        public List<string> additionalParameterNames = new List<string>();
        public bool isShown;

        public ParaDialogData(int firstParameterColumnNo, bool setDefaultValues = true)
        {
            _firstParameterColumnNo = firstParameterColumnNo;

            // With setDefaultValues false the list still exists but starts empty, so callers get
            // an empty list rather than null.
            _listOfParameterData = new List<ParameterData>();

            if (setDefaultValues)
            {
                // The default set has ten entries: THICKNESS, HEIGHT and LENGTH each get a GT and
                // an LT entry that share one number (5, 6 and 7), while PROFILE, MATERIAL, NAME
                // and CLASS get one EQ entry each (1, 2, 4 and 3). Every text value starts empty.
                _listOfParameterData.Add(new ParameterData(Constants.paramTypePart.PROFILE, Constants.signType.EQ, String.Empty, 1));
                _listOfParameterData.Add(new ParameterData(Constants.paramTypePart.THICKNESS, Constants.signType.GT, String.Empty, 5));
                _listOfParameterData.Add(new ParameterData(Constants.paramTypePart.THICKNESS, Constants.signType.LT, String.Empty, 5));
                _listOfParameterData.Add(new ParameterData(Constants.paramTypePart.HEIGHT, Constants.signType.GT, String.Empty, 6));
                _listOfParameterData.Add(new ParameterData(Constants.paramTypePart.HEIGHT, Constants.signType.LT, String.Empty, 6));
                _listOfParameterData.Add(new ParameterData(Constants.paramTypePart.LENGTH, Constants.signType.GT, String.Empty, 7));
                _listOfParameterData.Add(new ParameterData(Constants.paramTypePart.LENGTH, Constants.signType.LT, String.Empty, 7));
                _listOfParameterData.Add(new ParameterData(Constants.paramTypePart.MATERIAL, Constants.signType.EQ, String.Empty, 2));
                _listOfParameterData.Add(new ParameterData(Constants.paramTypePart.NAME, Constants.signType.EQ, String.Empty, 4));
                _listOfParameterData.Add(new ParameterData(Constants.paramTypePart.CLASS, Constants.signType.EQ, String.Empty, 3));
            }
        }
        /// <summary>
        /// Leaves every field null except additionalParameterNames, so callers must set
        /// _listOfParameterData before using it.
        /// </summary>
        public ParaDialogData()
        { }
    }
}
