namespace PowerCam
{
    /// <summary>
    /// A quiz takes one answer (qt_single) or any number of answers (qt_multiple).
    /// </summary>
    public enum QuizType
    {
        qt_single = 0,
        qt_multiple = 1,
    }
}
