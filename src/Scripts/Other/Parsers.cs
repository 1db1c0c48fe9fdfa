using System;
/// <summary>
/// Class that controls parsing of string to the different type. If the input cannot be parsed it logs the problem and return a default value.
/// </summary>

public partial class Parsers : UnityEngine.MonoBehaviour
{

    /// <summary>
    /// On any failure valueResult keeps the value the caller passed in, so the caller presets the
    /// fallback, and nothing tells the caller whether parsing worked.
    /// </summary>
    public static void parseInt(string valueStringIn, ref int valueResult, bool displayMessages = true)
    {
        try
        {
            // NumberStyles.Any with InvariantCulture accepts whitespace, signs, thousands
            // separators and exponents, so " 1,000 " yields 1000 whatever the device locale.
            valueResult = int.Parse(valueStringIn, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (System.FormatException)
        {
            // displayMessages only turns logging on or off; the fallback behaves the same either
            // way.
            if (displayMessages)
            {
                UnityEngine.Debug.Log("parseInt. " + valueStringIn + ". Int FormatException parsing error");
            }
        }

        catch (System.OverflowException)
        {
            if (displayMessages)
            {
                // Values outside int's range, such as 3000000000, end up here.
                UnityEngine.Debug.Log("parseInt. " + valueStringIn + ". Int OverflowException parsing error");
            }
        }

        catch (System.ArgumentNullException)
        {
            // A null input ends up here; this catch must stay before the ArgumentException catch,
            // because ArgumentNullException derives from it.
            if (displayMessages)
            {
                UnityEngine.Debug.Log("parseInt. " + valueStringIn + ". Int ArgumentNullException parsing error");
            }
        }

        catch (System.ArgumentException)
        {
            if (displayMessages)
            {
                UnityEngine.Debug.Log("parseInt. " + valueStringIn + ". Int ArgumentException parsing error");
            }
        }

        catch (Exception)
        {
            if (displayMessages)
            {
                // Any other exception is caught here too, so parseInt itself never throws.
                UnityEngine.Debug.Log("parseInt. " + valueStringIn + ". Int Exception parsing error");
            }
        }

    }
}
