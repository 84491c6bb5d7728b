/*
 * Parses one item entry, written as three integers joined by hyphens, into a material type, an id
 * and a count.
 */
namespace MelvaLio.Model
{
    /// <summary>
    /// 邮件或宝箱里的一项物资，字符格式为 类型-Id-数量
    /// </summary>
    public class MailMaterialModel
    {
        public MailMaterialModel(string content)
        {
            // For "2-105-3" this gives type 2, id 105 and count 3. Fewer than three parts throws,
            // and extra parts are ignored.
            string[] values = content.Split('-');
            MatType = (MaterialsTypeEnum)int.Parse(values[0]);
            MatId = int.Parse(values[1]);
            MatCount = int.Parse(values[2]);
        }

        public MaterialsTypeEnum MatType { get; private set; }

        public int MatId { get; private set; }

        public int MatCount { get; private set; }
    }
}
