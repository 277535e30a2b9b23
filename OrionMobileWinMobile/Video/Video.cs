/*
 * Enumerations for camera control commands and video archive time ranges; MoveDown through
 * PreviousPTZ continue from 1 up to 8, and RecOnOff is 102.
 */
namespace OrionMobileWinMobile.Video
{
    //Типы команд для видеокамеры
    public enum VideoCommands
    {
        None = 0,
        MoveUp = 1,
        MoveDown,
        MoveLeft,
        MoveRight,
        ZoomIn,
        ZoomOut,
        NextPTZ,
        PreviousPTZ,
        ArmOnOff = 101,
        RecOnOff
    }

    //Типы выбора архива видео
    public enum TimeChoice
    {
        Hour,
        Today,
        Yestreday,
        SingleDate
    }
}
