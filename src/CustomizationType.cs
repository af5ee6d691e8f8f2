/// <summary>
/// Its order indexes CustomizeUI's type buttons, each index cast to a type.
/// </summary>
public enum CustomizationType { Helmet, HelmetAttachment, Eyes, Nose, Mouth }
