namespace Dorlevio.Utils.PluralityService
{
    /// <summary>
    /// Сервис дилектализации (множественного числа).
    /// </summary>
    public static class PluralityService
    {
        /// <summary>
        /// Экземпляр сервиса.
        /// </summary>
        public readonly static IPluralityService Instance = new PluralityServiceImpl(new PluralityExclusionsProviderImpl());
    }
}
