namespace BackendLibrary.Backend.ModelFolder.PartnerInfo
{
    /// <summary>Способ входа на экране SocialLoginActivity (из информации о партнёре)</summary>
    public enum AuthType
    {
        /// <summary>
        /// Members take the implicit values 0 to 3 in declaration order.
        /// </summary>
        Facebook,
        Vk,
        Google,
        Email
    }
}
