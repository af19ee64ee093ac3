using Drarinia.Client.EntityModels.Login;

namespace Drarinia.Client.EntityModels.Domain
{
    /// <summary>
    /// Code is a long and LV gives the level in the hierarchy, so domains can form a tree. Id is
    /// only a key with no business meaning.
    /// </summary>
    public class TbDomain : BaseResult
    {
        /// <summary>
        /// 主键，无业务含义
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Code
        /// </summary>
        public long Code { get; set; }

        /// <summary>
        /// 层次
        /// </summary>
        public int LV { get; set; }

        /// <summary>
        /// 领域名称
        /// </summary>
        public string Domain { get; set; }
    }
}
