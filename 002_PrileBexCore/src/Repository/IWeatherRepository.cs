/*
 * Declares a weather store keyed by location id or coordinates; single reads return a Maybe, while
 * the multi-location read returns a plain list.
 */
namespace PrileBex.Core.Repository;

using PrileBex.Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

public interface IWeatherRepository
{
    Task<Maybe<WeatherData>> GetWeather(long locationId);

    Task<Maybe<WeatherData>> GetWeatherByCoordinates(double latitude, double longitude);

    Task<List<WeatherData>> GetWeatherForLocations(IEnumerable<long> locationIds);

    Task InsertWeather(WeatherData weather);

    Task DeleteWeather(long locationId);
}
