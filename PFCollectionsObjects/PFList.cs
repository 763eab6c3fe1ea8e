using System.Collections.Generic;
using System.Text;

namespace PFCollectionsObjects {
    /// <summary>
    /// A List that XmlSerializer writes item by item, and that lists its items for the
    /// FieldsToString output of the classes that hold it.
    /// </summary>
    public class PFList<T> : List<T> {
        /// <summary>
        /// Lists the items as "Index n: value", with n grouped as "#,##0".
        /// </summary>
        public string FieldsToString() {
            StringBuilder returnString = new StringBuilder();
            for (int i = 0; i < this.Count; i++) {
                returnString.Append("Index ");
                returnString.Append(i.ToString("#,##0"));
                returnString.Append(": ");
                returnString.Append(this[i]);
                returnString.Append("  ");
            }
            return returnString.ToString();
        }
    }
}
