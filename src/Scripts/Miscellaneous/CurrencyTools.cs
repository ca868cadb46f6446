/// <summary>
/// Gives an English ordinal. When n % 100 is 11 to 13 the suffix is always th (112 → 112th);
/// otherwise a last digit of 1, 2 or 3 takes st, nd or rd (22 → 22nd).
/// </summary>
public static class CurrencyTools
{
    public static string Ordinal(int number)
    {
        if (number % 100 >= 11 && number % 100 <= 13)
        {
            return number + "th";
        }
        switch (number % 10)
        {
            case 1:
                return number + "st";
            case 2:
                return number + "nd";
            case 3:
                return number + "rd";
            default:
                return number + "th";
        }
    }
}
