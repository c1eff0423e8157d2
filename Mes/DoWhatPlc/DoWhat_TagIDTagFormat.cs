/*
 * Pairs a tag ID with its own copy of a TagFormat; TagID is stored separately and is not kept in
 * step with TF.TagID.
 */
using System.Data.SqlClient;
using Lib;
using Tag;
using HelperPLCPC;// PLC数据读写
using System.Windows.Forms;
using Socket_;

using HelperNPOI;
namespace DoWhatPlc
{
    public class TagIDTagFormat
    {
        public string TagID;

        public TagFormat TF;
        public TagIDTagFormat(string tagID, TagFormat tF)
        {
            TagID = tagID;

            TF = tF;
        }

    }
}
