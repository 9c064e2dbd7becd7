// Singleton<T>, which the scripts name without a namespace, is Analytics.Singleton<T>
// (Analytics/MonoSingleton.cs).
global using Analytics;
