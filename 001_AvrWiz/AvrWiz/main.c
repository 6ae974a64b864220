<? help("main"); XmlNode lists = CPU; /* an inheriting cpu has the sleep modes and watchdog prescalers of its parent */ if (lists.Attributes["inherit"] != null) lists = lists.SelectSingleNode("/cpus/cpu[@name='" + lists.Attributes["inherit"].Value + "']"); ?>
/*
 * <?$projectinfo?>
 *
 * generated with AvrWiz <?$version?> for the <?$cpu:cpu?> at <?$cpu:mhz?> MHz
 * rom <?$cpu:romsize?> bytes, ram <?$cpu:ramsize?> bytes (<?$cpu:ramstart?> - <?$cpu:ramend?>), eeprom <?$cpu:eepromsize?> bytes
 */
#include <avr/io.h>
#include <avr/interrupt.h>
#include <avr/sleep.h>
#include <avr/wdt.h>
#include "main.h"

<?$initHeader?>
int main(void)
{
<? if (B("debug")) { ?>
	// reset source, kept for the debugger
	volatile unsigned char reset_source = <?$cpu:mcusr?>;
	<?$cpu:mcusr?> = 0;
	(void)reset_source;
<? } ?>
<?$initCalls?>
<? int wd = (int)N("cpu:watchdog:index"); if (wd > 0) { help("watchdog"); ?>
	wdt_enable(<? P(lists.SelectNodes("watchdog/prescaler")[wd - 1].Attributes["bits"].Value); ?>);
<? } ?>
<? int sl = (int)N("cpu:sleep:index"); if (sl > 0) { help("sleep"); ?>
	set_sleep_mode(<? P(lists.SelectNodes("sleepmodes/sleep")[sl - 1].Attributes["bits"].Value); ?>);
<? } ?>
	sei();
	for (;;)
	{
<? if (wd > 0) { ?>
		wdt_reset();
<? } ?>
<? if (sl > 0) { ?>
		sleep_mode();
<? } ?>
	}
	return 0;
}
