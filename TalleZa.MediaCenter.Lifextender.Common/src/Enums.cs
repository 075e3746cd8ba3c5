namespace TalleZa.MediaCenter.Lifextender.Common
{
    public enum RuleCategoryName
    {
        Channel,
        SeriesTitle,
        EpisodeTitle,
        EpisodeDescription,
        Duration
    }

    public enum RuleCategoryOperand
    {
        Is,
        IsNot,
        Contains,
        DoesNotContain,
        IsLessThan,
        IsGreaterThan
    }

    public enum RuleSetBinary
    {
        And,
        Or
    }

    public enum RuleSetInclusion
    {
        Include,
        Ignore
    }

    public enum SleepMode
    {
        NoSleep,
        Suspend,
        Hibernate
    }

    public enum DiscardOptionType
    {
        Recycle,
        Delete,
        Move
    }

    public enum CommercialDetectionMode
    {
        Comskip,
        ShowAnalyzer
    }
}
