/*
 * Groups fixed identifiers as compile-time constants, which are copied into referencing assemblies
 * at build time, so changing one means rebuilding those callers.
 */
namespace Drarinia.Core.Model
{
    public class DbConst
    {
        /// <summary>
        /// 应用程序管理员用户
        /// </summary>
        public const string AdminAppUserId = "45FA085F-7178-4640-BB73-06DC0E10627A";

        /// <summary>
        /// Ids are kept as GUID-shaped strings rather than Guid values, so comparisons stay
        /// textual.
        /// </summary>
        public const string AdminSystemUserId = "B7793C83-BCA3-45C7-9269-7707FA139F4E";
        public const string OrganizationRootId = "3454DF31-D9D2-4558-81B2-95CA32C9D845";
        public const string OrganizationUserId = "B57E38A2-C084-42D4-BC8C-34680B4A0111";
        public const string OrganizationGuestUserId = "3CAAB6DD-8EB9-430D-91BE-37577A0F1BD5";
        public const string NormalDocumentTypeId = "ABCC33B4-79F0-4915-9FFD-6D34C26AB746";

        public const string DingTalkPWD = "YOUR_DINGTALK_PASSWORD";
    }
}
