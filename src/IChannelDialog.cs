namespace elnono
{
    /// <summary>The channel dialog that keeps an auth's tokens with the host.</summary>
    public interface IChannelDialog
    {
        void LoadTokenCredentials();
        bool SaveTokenCredentials(AccessTokenJson json);
    }
}
