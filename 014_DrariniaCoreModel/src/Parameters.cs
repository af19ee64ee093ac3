using System;
using System.Collections.Generic;

namespace Drarinia.Core.Model
{
	public class UserDataPermissions
	{
		public Guid UserId { get; set; }
		public Guid AppUserId { get; set; }

		/// <summary>
		/// 被授权机构的Id
		/// </summary>
		public Guid OrgId { get; set; }

		/// <summary>
		/// 被授权机构的父机构Id
		/// </summary>
		public Guid? OrgParentId { get; set; }
	}

	public class UserIdentity
    {
		/// <summary>
		/// 团队管理员或者经理人的APP本地ID，在APP端被绑定或创建时返回
		/// </summary>
		public Guid AppUserId { get; set; }
		public Guid UserId { get; set; }
		public string UserName { get; set; }
		public Guid OrganizationId { get; set; }
		public UserType Type { get; set; }

		/// <summary>
		/// Derived from Type on each read, so it is not stored separately.
		/// </summary>
		public bool IsManager => Type == UserType.Manager;
		public List<Guid> ManageOrganizationIds { get; set; }

		/// <summary>
		/// 拥有的域类型Id
		/// </summary>
		public List<Guid> DomainTypeIds { get; set; }

		public List<UserDataPermissions> DataPermissions { get; set; }
	}

	/// <summary>
	/// 操作词书的参数
	/// （比如：指定1000字的为某用户开通增值，截止到dateDue日）
	/// </summary>
	public class WordsBookParameter
	{
		public Guid UserId { get; set; }
		public Guid OrganizationId { get; set; }

		/// <summary>
		/// 词数变化值，可正可负(增加为正；相反则为负)
		/// </summary>
		public int ChangeWordsCount { get; set; }

		/// <summary>
		/// 翻译词数:1单位1汉字
		/// </summary>
		public int RemainWords { get; set; }
		/// <summary>
		/// Pdf识别页数
		/// </summary>
		public int RemainPdfPages { get; set; }

		/// <summary>
		/// 过期日期
		/// </summary>
		public DateTimeOffset? DateDue { get; set; }

		/// <summary>
		/// 消费记录编号:ChangeWordsCount不等于0时有值
		/// </summary>
		public Guid? ConsumptionId { get; set; }
		/// <summary>
		/// 备注
		/// </summary>
		public string Remark { get; set; }
	}
	/// <summary>
	/// 查询参数
	/// </summary>
	public class WordsBookQueryParameter
	{
		public Guid? UserId { get; set; }
		public Guid? OrganizationId { get; set; }
		public DateTimeOffset? StartTime { get; set; }
		public DateTimeOffset? EndTime { get; set; }
		public ConsumptionType? ConsumptionType { get; set; }
	}
}
