/*
 * Looks up each fixed UI message key in a Spanish or an English table. Spanish is chosen when the
 * device reports Spanish, Basque or Catalan, and English in every other case.
 */
using System.Collections.Generic;
using UnityEngine;

public class Lang
{
	public enum LangKey {
		cancel,
		exit,
		restart,
		goBack,
		rampCantMove,
		levelCleared,
		noSolution,
		movments
	}
	
	static Dictionary<LangKey, string> esDic = new Dictionary<LangKey, string>()
	{
		{ LangKey.cancel , "cancelar" },
		{ LangKey.exit , "salir" },
		{ LangKey.restart , "reiniciar" },
		{ LangKey.goBack , "Pulse atrás de nuevo para volver" },
		{ LangKey.rampCantMove , "Espera a que se detenga\npara mover la reliquia" },
		{ LangKey.levelCleared , "nivel completado" },
		{ LangKey.noSolution , "No hay solución para este nivel" },
		{ LangKey.movments , "Movimientos" }
	};
	
	static Dictionary<LangKey, string> enDic = new Dictionary<LangKey, string>()
	{ 
		{ LangKey.cancel , "cancel" },
		{ LangKey.exit , "exit" },
		{ LangKey.restart , "restart" },
		{ LangKey.goBack , "Pres back again to go back" },
		{ LangKey.rampCantMove , "Wait until it stops\nto move the relic" },
		{ LangKey.levelCleared , "level cleared" },
		{ LangKey.noSolution , "No solution for this level" },
		{ LangKey.movments , "Movements" }
	};

	/// <summary>
	/// The system language is read again on each call, so no state is cached between lookups. Each
	/// key must be present in both tables, because the dictionary indexer throws
	/// KeyNotFoundException for a missing key.
	/// </summary>
	public static string getTraslation(LangKey key)
	{
		if (Application.systemLanguage == SystemLanguage.Spanish ||
		    Application.systemLanguage == SystemLanguage.Basque ||
		    Application.systemLanguage == SystemLanguage.Catalan)
		{
			return esDic[key];
		}
		
		return enDic[key];
	}
}
