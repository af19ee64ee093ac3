/*
 * Copies the six fields of a UserInfo entity into a new UserInfoVModel unchanged, the stored
 * password included.
 */
using Drarinia.Client.EntityModels.Login;
using Drarinia.Client.MapModels;

namespace Drarinia.Client.Service.StaticService
{
    public static class UserInfoMapper
    {
        /// <summary>
        /// A null entity throws NullReferenceException.
        /// </summary>
        public static UserInfoVModel MapEntityToVModel(UserInfo entity)
        {
            return new UserInfoVModel
            {
                UserName = entity.UserName,
                Email = entity.Email,
                Password = entity.Password,
                IsRememberPw = entity.IsRememberPw,
                Avatar = entity.Avatar,
                LoginDate = entity.LoginDate
            };
        }
    }
}
