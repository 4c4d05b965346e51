/// <summary>
/// Two account titles, numbered 0 and 1 in declaration order.
/// </summary>
enum AccountTitle
{
    CaldaTro, RaldeRen
}
