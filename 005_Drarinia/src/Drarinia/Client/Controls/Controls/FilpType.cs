namespace Drarinia.Client.Controls.Controls
{
    /// <summary>
    /// The side of the flip control that faces the user.
    /// </summary>
    public enum FilpType
    {
        ToFront,
        ToBack
    }
}
