using System; 
using System.Runtime.Serialization; 

namespace CYVATEC.SesameSpell.Entity
{
    /// <summary>
    /// Session and User Info
    /// </summary>
    [Serializable]
    [DataContract]
    public class SessionID_LoginID
    { 
        /// <summary>
        /// ServerId 服务器ID
        /// </summary>
        [DataMember]
        public string ServerId { get; set; }

        /// <summary>
        /// userType 1,Admin 2,Agent
        /// </summary>
        [DataMember]
        public int userType { get; set; }

        /// <summary>
        /// loginName
        /// </summary>
        [DataMember]
        public string loginName { get; set; }

        /// <summary>
        /// userName
        /// </summary>
        [DataMember]
        public string userName { get; set; }

        /// <summary>
        /// userGroup hotel组 eshop电商组 school学校组
        /// </summary>
        [DataMember]
        public string userGroup { get; set; }        

        /// <summary>
        /// loginDateTime
        /// </summary>
        [DataMember]
        public DateTime loginDateTime { get; set; }

        /// <summary>
        /// 0 在线 1 离线 2 繁忙
        /// </summary>
        [DataMember]
        public int status { get; set; }


        /// <summary>
        /// BelongKeys
        /// </summary>
        [DataMember]
        public string[] BelongKeys { get; set; }


        /// <summary>
        /// 坐席权限
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<Permissions> Permissions { get; set; }

        /// <summary>
        /// 角色权限
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<Role_Lower> Per { get; set; }

        /// <summary>
        /// Marked as a DataMember like the rest, so it survives serialization.
        /// </summary>
        [DataMember]
        public bool IsActived { get; set; }

        [DataMember]
        public string token { get; set; }

        /// <summary>
        /// The session this record belongs to, kept beside the login identity.
        /// </summary>
        [DataMember]
        public string SessionId { get; set; }

        /// <summary>
        /// 坐席情况
        /// </summary>
        [DataMember]
        public SSInfo SS { get; set; }

        /// <summary>
        /// 过期时间
        /// </summary>
        [DataMember]
        public DateTime Expiry { get; set; }

        /// <summary>
        /// 报表角色权限
        /// </summary>
        [DataMember]
        public string Role { get; set; }

        /// <summary>
        /// 所属部门
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<Dep> Department { get; set; }

        /// <summary>
        /// 是否是部门经理
        /// </summary>
        [DataMember]
        public bool IsDepManger { get; set; }

        /// <summary>
        /// 工号
        /// </summary>
        [DataMember]
        public string JobNumber { get; set; }

        /// <summary>
        /// 岗位
        /// </summary>
        [DataMember]
        public string Post { get; set; }

        /// <summary>
        /// 班组
        /// </summary>
        [DataMember]
        public string ClassDep { get; set; }
    }


}
