// A small working replacement for Moserware.Skills (TrueSkill), written from what the game calls.
using System;
using System.Collections.Generic;

namespace Moserware.Skills
{
    public class Rating
    {
        public Rating(double mean, double standardDeviation)
        {
            Mean = mean;
            StandardDeviation = standardDeviation;
        }

        public double Mean { get; private set; }
        public double StandardDeviation { get; private set; }
    }

    public class Player
    {
        public Player(object id, int index, Rating rating)
        {
            Id = id;
            Index = index;
            Rating = rating;
        }

        public object Id { get; private set; }
        public int Index { get; private set; }
        public Rating Rating { get; private set; }
    }

    public class Team : Dictionary<Player, Rating>
    {
        public Team(Player player)
        {
            Add(player, player.Rating);
        }
    }

    public static class Teams
    {
        public static IEnumerable<IDictionary<Player, Rating>> Concat(params Team[] teams)
        {
            return new List<IDictionary<Player, Rating>>(teams);
        }
    }

    public class GameInfo
    {
        public double InitialMean = 25.0;
        public double InitialStandardDeviation = 25.0 / 3.0;
        public double Beta = 25.0 / 6.0;
        public double DynamicsFactor = 25.0 / 300.0;
        public double DrawProbability = 0.10;

        public static GameInfo DefaultGameInfo
        {
            get { return new GameInfo(); }
        }
    }
}

namespace Moserware.Skills.TrueSkill
{
    public class TwoTeamTrueSkillCalculator
    {
        /// <summary>
        /// Moserware's calculator checks that exactly two teams are given and throws otherwise.
        /// This one reads only the first two teams and the first two ranks without a check, and
        /// compares the ranks only to put the winner first or mark a draw.
        /// </summary>
        public IDictionary<Player, Rating> CalculateNewRatings(GameInfo gameInfo, IEnumerable<IDictionary<Player, Rating>> teams, params int[] teamRanks)
        {
            List<IDictionary<Player, Rating>> list = new List<IDictionary<Player, Rating>>(teams);
            if (teamRanks[1] < teamRanks[0])
            {
                list.Reverse();
            }
            bool draw = teamRanks[0] == teamRanks[1];
            int n = list[0].Count + list[1].Count;
            double c2 = n * gameInfo.Beta * gameInfo.Beta;
            double delta = 0.0;
            for (int i = 0; i < 2; i++)
            {
                foreach (Rating r in list[i].Values)
                {
                    c2 += r.StandardDeviation * r.StandardDeviation;
                    delta += i == 0 ? r.Mean : -r.Mean;
                }
            }
            double c = Math.Sqrt(c2);
            double e = InverseCdf((gameInfo.DrawProbability + 1.0) / 2.0) * Math.Sqrt(n) * gameInfo.Beta / c;
            double t = delta / c;
            double v;
            double w;
            if (draw)
            {
                double a = Math.Abs(t);
                double d = Cdf(e - a) - Cdf(-e - a);
                v = d < 2.222758749e-162 ? (t < 0 ? -t - e : -t + e) : (t < 0 ? -1.0 : 1.0) * (Pdf(-e - a) - Pdf(e - a)) / d;
                w = d < 2.222758749e-162 ? 1.0 : v * v + ((e - a) * Pdf(e - a) + (e + a) * Pdf(-e - a)) / d;
            }
            else
            {
                double d = Cdf(t - e);
                v = d < 2.222758749e-162 ? e - t : Pdf(t - e) / d;
                w = d < 2.222758749e-162 ? (t < 0 ? 1.0 : 0.0) : v * (v + t - e);
            }

            double tau2 = gameInfo.DynamicsFactor * gameInfo.DynamicsFactor;
            Dictionary<Player, Rating> result = new Dictionary<Player, Rating>();
            for (int i = 0; i < 2; i++)
            {
                double sign = i == 0 ? 1.0 : -1.0;
                foreach (KeyValuePair<Player, Rating> pair in list[i])
                {
                    double s2 = pair.Value.StandardDeviation * pair.Value.StandardDeviation + tau2;
                    result[pair.Key] = new Rating(pair.Value.Mean + sign * v * s2 / c, Math.Sqrt(s2 * (1.0 - w * s2 / c2)));
                }
            }
            return result;
        }

        private static double Pdf(double x)
        {
            return 0.3989422804014327 * Math.Exp(-0.5 * x * x);
        }

        private static double Cdf(double x)
        {
            return 0.5 * Erfc(-x / Math.Sqrt(2.0));
        }

        private static double Erfc(double x)
        {
            double z = Math.Abs(x);
            double t = 1.0 / (1.0 + 0.5 * z);
            double r = t * Math.Exp(-z * z - 1.26551223 + t * (1.00002368 + t * (0.37409196 + t * (0.09678418
                + t * (-0.18628806 + t * (0.27886807 + t * (-1.13520398 + t * (1.48851587
                + t * (-0.82215223 + t * 0.17087277)))))))));
            return x >= 0.0 ? r : 2.0 - r;
        }

        private static double InverseCdf(double p)
        {
            double q = 2.0 * (p < 0.5 ? p : 1.0 - p);
            double t = Math.Sqrt(-2.0 * Math.Log(q / 2.0));
            double x = -0.70711 * ((2.30753 + t * 0.27061) / (1.0 + t * (0.99229 + t * 0.04481)) - t);
            for (int j = 0; j < 2; j++)
            {
                double err = Erfc(x) - q;
                x += err / (1.12837916709551257 * Math.Exp(-x * x) - x * err);
            }
            return (p < 0.5 ? -1.0 : 1.0) * Math.Sqrt(2.0) * x;
        }
    }
}
