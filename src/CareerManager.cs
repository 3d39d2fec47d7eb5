/*
 * Keeps every Career parsed from XML in one static list shared by all callers. Lookups go by list
 * position, name or minigame name, so Init must run first or every lookup returns null.
 */
using UnityEngine;
using System.Collections;

public class CareerManager
{
    private static ArrayList careers = new ArrayList();

    public static string KEY = "careers";

    public static void Init(XMLNode jobXML)
    {
        XPath p = new XPath();
        XMLNodeList xcareers = p.parse(jobXML, "career");

        foreach (XMLNode careerXML in xcareers)
        {
            Career c = new Career();
            c.InitFromXML(careerXML);
            // Careers are appended in document order, so a career's id is its index here; a second
            // Init adds after the existing entries rather than replacing them.
            careers.Add(c);
        }
    }

    public static Position GetPosition(int careerId, int careerLevelId)
    {
        Position p = null;
        Career c = GetCareerById(careerId);
        if (c != null)
        {
            p = c.GetPosition(careerLevelId);
        }
        return p;
    }
    public static Career GetCareerById(int careerId)
    {
        // Any id outside 0 to Count-1, including a negative one, gives null instead of an
        // exception.
        if (careerId < 0 || careerId >= careers.Count)
        {
            return null;
        }

        return careers[careerId] as Career;
    }

    public static Career GetCareerByName(string name)
    {
        foreach (Career c in careers)
        {
            if (c.name == name)
            {
                return c;
            }
        }

        return null;
    }

    public static Career GetCareerByMinigameName(string name)
    {
        foreach (Career c in careers)
        {
            if (c.minigameName == name)
            {
                return c;
            }
        }

        return null;
    }
}
