// Part of the WeatherServer stand-in for the app's backend: builds a place's weather, for the
// days from today in the place's time zone, as the app's own WillyWeather classes. Times are the
// place's wall-clock time, as text "yyyy-MM-dd HH:mm:ss" and, in the graphs, as the seconds of that
// wall-clock time since 1970 (the app reads the graph times back as local times).
using System;
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using NodaTime.Text;
using PrileBex.Core.Data;

namespace WeatherServer
{
    public class WeatherBuilder
    {
        public const int Days = 7;
        static readonly LocalDateTimePattern TextPattern = LocalDateTimePattern.CreateWithInvariantCulture("yyyy-MM-dd HH:mm:ss");

        readonly Place _place;
        readonly Climate _climate;
        readonly DateTimeZone _zone;
        readonly Instant _now;

        public WeatherBuilder(Place place, Instant now)
        {
            _place = place;
            _climate = new Climate(place);
            _zone = _climate.Zone;
            _now = now;
        }

        string Text(Instant t) => TextPattern.Format(t.InZone(_zone).LocalDateTime);
        string Text(LocalDate d) => TextPattern.Format(d.AtMidnight());
        long Seconds(Instant t) => t.InZone(_zone).LocalDateTime.InUtc().ToInstant().ToUnixTimeSeconds();
        long Seconds(LocalDate d) => d.AtMidnight().InUtc().ToInstant().ToUnixTimeSeconds();

        /// <summary>
        /// The instants of a local day's wall-clock hours 0, hours, 2 * hours ... An hour that a
        /// change to daylight saving skips is left out.
        /// </summary>
        IEnumerable<Instant> Times(LocalDate date, int hours) =>
            Enumerable.Range(0, 24 / hours).Select(i => date.At(new LocalTime(i * hours, 0)).InZoneLeniently(_zone).ToInstant()).Distinct();

        bool IsNight(DayPlan day, Instant t) => t < day.Sunrise || t >= day.Sunset;

        /// <summary>
        /// Chance of rain and cloud of the three hours from t: the day's, shifted by a fixed amount
        /// for each block.
        /// </summary>
        (int Probability, int Cloud) Block(DayPlan day, Instant t)
        {
            var hour = t.InZone(_zone).Hour;
            var probability = (int)Math.Clamp(Math.Round(day.RainProbability * (0.6 + 0.8 * _climate.Noise(day.Date, 100 + hour)) / 5) * 5, 0, 100);
            var cloud = (int)Math.Clamp(day.Cloud + Math.Round((_climate.Noise(day.Date, 200 + hour) - 0.5) * 3), 0, 8);
            return (probability, cloud);
        }

        public WillyWeather Build(double distance)
        {
            var today = _now.InZone(_zone).Date;
            var dates = Enumerable.Range(0, Days).Select(i => today.PlusDays(i)).ToList();
            var plans = dates.Select(d => _climate.Day(d)).ToList();
            var issued = IssueTime();
            var carousel = new Carousel { Size = Days, Start = 0 };

            return new WillyWeather
            {
                Location = new Location
                {
                    Id = _place.Id, Name = _place.Name, Region = _place.Region, State = _place.State, Postcode = _place.Postcode,
                    TimeZone = _place.TimeZone, Lat = _place.Lat, Lng = _place.Lng, TypeId = _place.TypeId, Distance = Math.Round(distance, 2)
                },
                Forecasts = new Forecasts
                {
                    Weather = new Weather
                    {
                        IssueDateTime = issued,
                        Units = new TemperatureUnits { Temperature = "c" },
                        Days = plans.Select(p =>
                        {
                            var (code, text) = Climate.Precis(p.RainProbability, p.Cloud, p.Max, false);
                            return new WeatherDay
                            {
                                DateTime = Text(p.Date),
                                Entries = new List<WeatherDayEntry>
                                {
                                    new WeatherDayEntry { DateTime = Text(p.Date), PrecisCode = code, Precis = text, PrecisOverlayCode = Climate.Overlay(p), Min = (long)Math.Round(p.Min), Max = (long)Math.Round(p.Max) }
                                }
                            };
                        }).ToList()
                    },
                    Precis = new Precis
                    {
                        IssueDateTime = issued,
                        Days = plans.Select(p => new WeatherDay
                        {
                            DateTime = Text(p.Date),
                            Entries = Times(p.Date, 3).Select(t =>
                            {
                                var (probability, cloud) = Block(p, t);
                                var night = IsNight(p, t);
                                var (code, text) = Climate.Precis(probability, cloud, p.Max, night);
                                return new WeatherDayEntry { DateTime = Text(t), PrecisCode = code, Precis = text, PrecisOverlayCode = Climate.Overlay(p), Night = night };
                            }).ToList()
                        }).ToList()
                    },
                    Rainfall = new Rainfall
                    {
                        Days = plans.Select(p =>
                        {
                            var (start, end, code) = Climate.RainRange(p.RainAmount);
                            return new RainfallDay
                            {
                                DateTime = Text(p.Date),
                                Entries = new List<RainfallDayEntry>
                                {
                                    new RainfallDayEntry { DateTime = Text(p.Date), StartRange = start, EndRange = end, RangeDivide = "-", RangeCode = code, Probability = p.RainProbability }
                                }
                            };
                        }).ToList()
                    },
                    SunriseSunset = new SunriseSunset
                    {
                        Carousel = carousel,
                        Days = plans.Select(p => new SunriseSunsetDay
                        {
                            DateTime = Text(p.Date),
                            Entries = new List<SunriseSunsetDayEntry>
                            {
                                new SunriseSunsetDayEntry { FirstLightDateTime = Text(p.FirstLight), RiseDateTime = Text(p.Sunrise), SetDateTime = Text(p.Sunset), LastLightDateTime = Text(p.LastLight) }
                            }
                        }).ToList()
                    },
                    Temperature = new Temperature
                    {
                        IssueDateTime = issued,
                        Carousel = carousel,
                        Units = new TemperatureUnits { Temperature = "c" },
                        Days = plans.Select(p => new TemperatureDay
                        {
                            DateTime = Text(p.Date),
                            Entries = Times(p.Date, 1).Select(t => new TemperatureDayEntry { DateTime = Text(t), Temperature = _climate.TemperatureAt(t) }).ToList()
                        }).ToList()
                    },
                    Uv = new Uv
                    {
                        IssueDateTime = issued,
                        Carousel = carousel,
                        Days = plans.Select(UvDay).ToList()
                    },
                    Wind = new Wind
                    {
                        IssueDateTime = issued,
                        Carousel = carousel,
                        Units = new WindUnits { Speed = "km/h" },
                        Days = plans.Select(p => new WindDay
                        {
                            DateTime = Text(p.Date),
                            Entries = Times(p.Date, 3).Select(t =>
                            {
                                var (speed, direction) = _climate.WindAt(t);
                                return new WindDayEntry { DateTime = Text(t), Speed = speed, Direction = direction, DirectionText = Climate.DirectionText(direction) };
                            }).ToList()
                        }).ToList()
                    },
                    Moonphases = Moonphases(dates, carousel)
                },
                ForecastGraphs = ForecastGraphs(plans, issued, carousel),
                Observational = Observational(),
                ObservationalGraphs = ObservationalGraphs(today),
                RegionPrecis = new RegionPrecis
                {
                    Name = _place.Region,
                    IssueDateTime = issued,
                    Days = plans.Select(p => new WeatherDay
                    {
                        DateTime = Text(p.Date),
                        Entries = new List<WeatherDayEntry> { new WeatherDayEntry { DateTime = Text(p.Date), Precis = RegionText(p) } }
                    }).ToList()
                }
            };
        }

        /// <summary>
        /// The forecast is issued every six hours from 4 am; this is the last issue before now.
        /// </summary>
        string IssueTime()
        {
            var local = _now.InZone(_zone).LocalDateTime;
            var hour = local.Date.At(new LocalTime(local.Hour, 0));
            return TextPattern.Format(hour.PlusHours(-((local.Hour - 4 + 24) % 6)));
        }

        UvDay UvDay(DayPlan p)
        {
            var entries = Times(p.Date, 1).Select(t =>
            {
                var index = _climate.UvAt(t, p.Cloud);
                return new UvDayEntry { DateTime = Text(t), Index = index, Scale = Climate.UvScale(index) };
            }).ToList();
            var max = entries.Max(e => e.Index);
            var above = entries.Where(e => e.Index >= 3).ToList();
            return new UvDay
            {
                DateTime = Text(p.Date),
                Entries = entries,
                // Sun protection is advised while the index is 3 or more.
                Alert = above.Count == 0 ? null : new Alert
                {
                    MaxIndex = max, Scale = Climate.UvScale(max),
                    StartDateTime = above.First().DateTime, EndDateTime = TextPattern.Format(TextPattern.Parse(above.Last().DateTime).Value.PlusHours(1))
                }
            };
        }

        Moonphases Moonphases(List<LocalDate> dates, Carousel carousel)
        {
            var start = _zone.AtStartOfDay(dates[0]).ToInstant();
            return new Moonphases
            {
                Carousel = carousel,
                Days = dates.Select(d =>
                {
                    var dayStart = _zone.AtStartOfDay(d).ToInstant();
                    var dayEnd = _zone.AtStartOfDay(d.PlusDays(1)).ToInstant();
                    var (phase, code) = Sky.PhaseOfDay(dayStart, dayEnd);
                    var (rise, set) = Sky.MoonRiseSet(d, dayStart, dayEnd, _place.Lng);
                    return new Day
                    {
                        DateTime = Text(d),
                        Entries = new List<DayEntry>
                        {
                            new DayEntry
                            {
                                RiseDateTime = rise.HasValue ? Text(rise.Value) : null, SetDateTime = set.HasValue ? Text(set.Value) : null,
                                Phase = phase, PhaseCode = code, PercentageFull = Sky.PercentageFull(dayStart + (dayEnd - dayStart) / 2), Hemisphere = "south"
                            }
                        }
                    };
                }).ToList(),
                Quarters = Sky.QuartersFrom(start).Take(4).Select(q => new Quarter
                {
                    DateTime = Text(q.At), Phase = q.Phase, PhaseCode = q.PhaseCode, PercentageFull = q.PhaseCode == "new" ? 0 : q.PhaseCode == "full" ? 100 : 50, Hemisphere = "south"
                }).ToList()
            };
        }

        /// <summary>
        /// The region's written forecast of a day.
        /// </summary>
        string RegionText(DayPlan p)
        {
            var (_, text) = Climate.Precis(p.RainProbability, p.Cloud, p.Max, false);
            var rain = p.RainProbability >= 60 ? "Rain is likely" : p.RainProbability >= 30 ? "The chance of a shower" : "Little chance of rain";
            var wind = p.WindBase >= 30 ? "fresh to strong" : p.WindBase >= 18 ? "moderate" : "light";
            var tens = (int)Math.Floor(p.Max / 10) * 10;
            var part = (p.Max - tens) < 4 ? "low" : (p.Max - tens) < 7 ? "mid" : "high";
            return $"{text}. {rain}. Winds {Climate.DirectionText(p.WindDirection)} {wind}. Daytime temperatures in the {part} {tens}s.";
        }

        ForecastGraphs ForecastGraphs(List<DayPlan> plans, string issued, Carousel carousel)
        {
            var next = TextPattern.Format(TextPattern.Parse(issued).Value.PlusHours(6));
            long xMin = Seconds(plans[0].Date), xMax = Seconds(plans[^1].Date.PlusDays(1));

            DataConfig Graph(int hours, Func<DayPlan, Instant, double> y)
            {
                var groups = plans.Select(p => new DataConfigGroup
                {
                    DateTime = Seconds(p.Date),
                    Points = Times(p.Date, hours).Select(t => new DataConfigPoint { X = Seconds(t), Y = y(p, t) }).ToList()
                }).ToList();
                var ys = groups.SelectMany(g => g.Points).Select(pt => pt.Y).ToList();
                return new DataConfig { XAxisMin = xMin, XAxisMax = xMax, Series = new DataConfigSeries { YAxisDataMin = ys.Min(), YAxisDataMax = ys.Max(), Groups = groups } };
            }

            return new ForecastGraphs
            {
                Temperature = new ForecastGraphsTemperature { DataConfig = Graph(1, (p, t) => _climate.TemperatureAt(t)), Carousel = carousel, Units = new TemperatureUnits { Temperature = "c" }, IssueDateTime = issued, NextIssueDateTime = next },
                Precis = new ForecastGraphsPrecis
                {
                    IssueDateTime = issued, NextIssueDateTime = next,
                    DataConfig = new PrecisDataConfig
                    {
                        XAxisMin = xMin, XAxisMax = xMax,
                        Series = new PrecisDataConfigSeries
                        {
                            Config = new Config(),
                            Groups = plans.Select(p => new PrecisDataConfigGroup
                            {
                                DateTime = Seconds(p.Date),
                                Points = Times(p.Date, 3).Select(t =>
                                {
                                    var (probability, cloud) = Block(p, t);
                                    var night = IsNight(p, t);
                                    return new PrecisDataConfigPoint { X = Seconds(t), PrecisCode = Climate.Precis(probability, cloud, p.Max, night).Code, Night = night };
                                }).ToList()
                            }).ToList()
                        }
                    }
                },
                Wind = new ForecastGraphsWind
                {
                    Carousel = carousel, Units = new WindUnits { Speed = "km/h" }, IssueDateTime = issued, NextIssueDateTime = next,
                    DataConfig = new WindDataConfig
                    {
                        XAxisMin = xMin, XAxisMax = xMax,
                        Series = new WindDataConfigSeries
                        {
                            Config = new Config(),
                            Groups = plans.Select(p => new WindGroup
                            {
                                DateTime = Seconds(p.Date),
                                Points = Times(p.Date, 3).Select(t =>
                                {
                                    var (speed, direction) = _climate.WindAt(t);
                                    var text = Climate.DirectionText(direction);
                                    return new WindDataConfigPoint { X = Seconds(t), Y = speed, Direction = direction, DirectionText = text, Description = $"{speed:F0} km/h {text}" };
                                }).ToList()
                            }).ToList()
                        }
                    }
                },
                RainfallProbability = new ForecastGraphsRainfallProbability
                {
                    DataConfig = Graph(3, (p, t) => Block(p, t).Probability), Carousel = carousel, Units = new RainfallProbabilityUnits { Percentage = "%" }, IssueDateTime = issued, NextIssueDateTime = next
                },
                SunriseSunset = new ForecastGraphsSunriseSunset
                {
                    Carousel = carousel,
                    DataConfig = new SunriseSunsetDataConfig
                    {
                        XAxisMin = xMin, XAxisMax = xMax,
                        Series = new SunriseSunsetSeries
                        {
                            Config = new Config(),
                            Groups = plans.Select(p => new SunriseSunsetGroup
                            {
                                DateTime = Seconds(p.Date),
                                Points = new List<SunriseSunsetPoint>
                                {
                                    new SunriseSunsetPoint { X = Seconds(p.FirstLight), Description = "First light", Type = "first-light" },
                                    new SunriseSunsetPoint { X = Seconds(p.Sunrise), Description = "Sunrise", Type = "rise" },
                                    new SunriseSunsetPoint { X = Seconds(p.Sunset), Description = "Sunset", Type = "set" },
                                    new SunriseSunsetPoint { X = Seconds(p.LastLight), Description = "Last light", Type = "last-light" }
                                }
                            }).ToList()
                        }
                    }
                },
                Uv = new ForecastGraphsUv { DataConfig = Graph(1, (p, t) => _climate.UvAt(t, p.Cloud)), Carousel = carousel, IssueDateTime = issued, NextIssueDateTime = next },
                // Only places on the coast have tides.
                Tides = _place.Coastal
                    ? new ForecastGraphsTides { DataConfig = Graph(1, (p, t) => _climate.TideAt(t)), Carousel = carousel, Units = new ForecastGraphsTidesUnits { Height = "m" }, IssueDateTime = issued, NextIssueDateTime = next }
                    : null
            };
        }

        /// <summary>
        /// The readings of now: the forecast's values at this time, rain as it fell since midnight.
        /// </summary>
        Observational Observational()
        {
            var local = _now.InZone(_zone);
            var day = _climate.Day(local.Date);
            var hourAgo = _now - Duration.FromHours(1);
            long Trend(double now, double before) => Math.Sign(Math.Round(now - before, 1));

            var temperature = _climate.TemperatureAt(_now);
            var (speed, direction) = _climate.WindAt(_now);
            var humidity = RelativeHumidity(temperature, day.DewPoint);
            var humidityHourAgo = RelativeHumidity(_climate.TemperatureAt(hourAgo), day.DewPoint);
            // Australian apparent temperature, from vapour pressure (hPa) and wind (m/s).
            var vapour = humidity / 100.0 * 6.105 * Math.Exp(17.27 * temperature / (237.7 + temperature));
            var apparent = Math.Round(temperature + 0.33 * vapour - 0.7 * speed / 3.6 - 4, 1);
            var wetBulb = temperature * Math.Atan(0.151977 * Math.Sqrt(humidity + 8.313659)) + Math.Atan(temperature + humidity) - Math.Atan(humidity - 1.676331)
                          + 0.00391838 * Math.Pow(humidity, 1.5) * Math.Atan(0.023101 * humidity) - 4.686035;
            var pressure = Math.Round(day.Pressure + 0.8 * Math.Sin(2 * Math.PI * local.Hour / 12), 1);
            var pressureHourAgo = Math.Round(day.Pressure + 0.8 * Math.Sin(2 * Math.PI * ((local.Hour + 23) % 24) / 12), 1);
            var (_, cloud) = Block(day, _now);

            return new Observational
            {
                IssueDateTime = ObservedAt(),
                Observations = new Observations
                {
                    Temperature = new ObservationsTemperature { Temperature = temperature, ApparentTemperature = apparent, Trend = Trend(temperature, _climate.TemperatureAt(hourAgo)) },
                    DeltaT = new ObservationsDeltaT { Temperature = Math.Round(temperature - wetBulb, 1), Trend = Trend(temperature, _climate.TemperatureAt(hourAgo)) },
                    Cloud = new ObservationsCloud { Oktas = cloud, Trend = Trend(cloud, Block(day, hourAgo).Cloud) },
                    Humidity = new ObservationsHumidity { Percentage = humidity, Trend = Trend(humidity, humidityHourAgo) },
                    DewPoint = new ObservationsDewPoint { Temperature = day.DewPoint, Trend = 0 },
                    Pressure = new ObservationsPressure { PressurePressure = pressure, Trend = Trend(pressure, pressureHourAgo) },
                    Wind = new ObservationsWind { Speed = speed, GustSpeed = Math.Round(speed * 1.4, 1), DirectionText = Climate.DirectionText(direction), Trend = Trend(speed, _climate.WindAt(hourAgo).Speed) },
                    Rainfall = new ObservationsRainfall { TodayAmount = RainBetween(_zone.AtStartOfDay(local.Date).ToInstant(), _now), LastHourAmount = RainBetween(hourAgo, _now), Since9AmAmount = RainBetween(Last9Am(local), _now) }
                },
                Stations = new Stations
                {
                    Temperature = new Station { Name = _place.Name }, DewPoint = new Station { Name = _place.Name }, Humidity = new Station { Name = _place.Name },
                    Wind = new Station { Name = _place.Name }, Pressure = new Station { Name = _place.Region }, Rainfall = new Station { Name = _place.Region }
                },
                Units = new ObservationalUnits { Amount = "mm", Speed = "km/h", Pressure = "hPa" }
            };
        }

        /// <summary>
        /// Readings are taken every ten minutes; this is the last before now.
        /// </summary>
        string ObservedAt()
        {
            var local = _now.InZone(_zone).LocalDateTime;
            return TextPattern.Format(local.Date.At(new LocalTime(local.Hour, local.Minute / 10 * 10)));
        }

        static long RelativeHumidity(double temperature, double dewPoint) =>
            (long)Math.Clamp(Math.Round(100 * Math.Exp(17.625 * dewPoint / (243.04 + dewPoint)) / Math.Exp(17.625 * temperature / (243.04 + temperature))), 0, 100);

        Instant Last9Am(ZonedDateTime local)
        {
            var nine = local.Date.At(new LocalTime(9, 0)).InZoneLeniently(_zone).ToInstant();
            return nine <= _now ? nine : local.Date.PlusDays(-1).At(new LocalTime(9, 0)).InZoneLeniently(_zone).ToInstant();
        }

        /// <summary>
        /// Rain that fell between two times: on a day likely to rain (50% or more) its amount falls
        /// evenly through the day.
        /// </summary>
        double RainBetween(Instant from, Instant to)
        {
            double total = 0;
            for (var date = from.InZone(_zone).Date; date <= to.InZone(_zone).Date; date = date.PlusDays(1))
            {
                var day = _climate.Day(date);
                if (day.RainProbability < 50)
                    continue;
                var start = _zone.AtStartOfDay(date).ToInstant();
                var end = _zone.AtStartOfDay(date.PlusDays(1)).ToInstant();
                var overlap = (Instant.Min(to, end) - Instant.Max(from, start)).TotalHours;
                if (overlap > 0)
                    total += day.RainAmount * overlap / (end - start).TotalHours;
            }
            return Math.Round(total, 1);
        }

        /// <summary>
        /// Today's observed temperatures, every half hour from midnight to now.
        /// </summary>
        ObservationalGraphs ObservationalGraphs(LocalDate today)
        {
            var points = new List<DataConfigPoint>();
            for (var t = _zone.AtStartOfDay(today).ToInstant(); t <= _now; t += Duration.FromMinutes(30))
                points.Add(new DataConfigPoint { X = Seconds(t), Y = _climate.TemperatureAt(t) });
            return new ObservationalGraphs
            {
                Temperature = new ForecastGraphsTemperature
                {
                    Units = new TemperatureUnits { Temperature = "c" },
                    IssueDateTime = ObservedAt(),
                    DataConfig = new DataConfig
                    {
                        XAxisMin = Seconds(today), XAxisMax = Seconds(today.PlusDays(1)),
                        Series = new DataConfigSeries
                        {
                            YAxisDataMin = points.Min(p => p.Y), YAxisDataMax = points.Max(p => p.Y),
                            Groups = new List<DataConfigGroup> { new DataConfigGroup { DateTime = Seconds(today), Points = points } }
                        }
                    }
                }
            };
        }
    }
}
