/*
 * Fills a subclass's fields by reflection from an ISFSObject. The constructor calls the virtual
 * InitContrastTable, where a subclass calls Register to map each field name to a short server key.
 * AutoFill then matches those names against the runtime type's fields and copies the raw value of
 * each matching key into its field.
 */
using System.Collections.Generic;
using System.Data;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    public class BaseDataModel
    {
        private Dictionary<string, string> fieldNameContrastTable = new Dictionary<string, string>();
        private Dictionary<string, System.Reflection.FieldInfo> fieldInfoContrastTable = new Dictionary<string, System.Reflection.FieldInfo>();

        /// <summary>
        /// This runs in the base constructor, so the subclass override of InitContrastTable runs
        /// before the subclass's own constructor body. Register must therefore be called from the
        /// override, not from the subclass constructor.
        /// </summary>
        public BaseDataModel(ISFSObject sfsObj)
        {
            //字段名和缩写名对应关系表
            this.InitContrastTable();
            AutoFill(sfsObj);
        }

        public void Register(string fieldName ,string shortName)
        {
            // Dictionary.Add throws if the same field name is registered twice.
            this.fieldNameContrastTable.Add(fieldName, shortName);
        }

        //自动填充数据
        private void AutoFill(ISFSObject sfsObj)
        {
            // Non-public instance fields are included, so private fields declared on the runtime
            // type can be filled.
            System.Reflection.FieldInfo[] fields = this.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            foreach (System.Reflection.FieldInfo fi in fields)
            {
                if (fieldNameContrastTable.ContainsKey(fi.Name))
                {
                    // Two field names registered with the same short name make this Add throw.
                    fieldInfoContrastTable.Add(fieldNameContrastTable[fi.Name], fi);
                }
            }
            // If no registered name matches a field, the object is left unfilled.
            if (fieldInfoContrastTable.Count == 0)
            {
                return;
            }
            string[] rowKeys = sfsObj.GetKeys();
            foreach (string rowKey in rowKeys)
            {
                SFSDataWrapper sfsData = sfsObj.GetData(rowKey);
                if (fieldInfoContrastTable.ContainsKey(rowKey))
                {
                    // SetValue assigns the wrapper's raw Data object unconverted, so the field's
                    // type must accept it; a mismatch throws ArgumentException.
                    fieldInfoContrastTable[rowKey].SetValue(this, sfsData.Data);
                }
            }
        }

        /// <summary>
        /// Override this to call Register. The base version registers nothing, so AutoFill returns
        /// without copying anything.
        /// </summary>
        public virtual void InitContrastTable()
        {
            
        }
    }
}
