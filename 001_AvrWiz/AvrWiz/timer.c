<? help("timer"); ?>
// timer <?$timer:timer:num?> (<?$timer:timer:bits?> bits): <?$timer:timer:time?> wanted, <?$timer:timer:realtime?> real, error <?$timer:timer:err?> %
// prescaler <?$timer:timer:prescaler?>, counter <?$timer:timer:counter?>, <?$timer:timer:min?> to <?$timer:timer:max?>
#include <avr/io.h>
#include <avr/interrupt.h>
#include "timer.h"

static void timer_load(void)
{
<? if (S("timer:timer:bits") == "16") { ?>
	<?$timer:timer:cpu_counterh?> = <?$timer:timer:v_counterh?>;
	<?$timer:timer:cpu_counterl?> = <?$timer:timer:v_counterl?>;
<? } else { ?>
	<?$timer:timer:cpu_counter?> = <?$timer:timer:v_counter?>;
<? } ?>
}

ISR(<?$timer:timer:irq_ovf?>_vect)
{
	timer_load();
<? if (B("timer:toggle")) { ?>
	PORT<?$timer:port?> ^= (1<<<?$timer:pin?>);
<? } ?>
}

void timer_init(void)
{
<? if (B("timer:toggle")) { ?>
	DDR<?$timer:port?> |= (1<<<?$timer:pin?>);
<? } ?>
	timer_load();
	<?$timer:timer:cpu_enable?> |= <?$timer:timer:v_enable?>;
	<?$timer:timer:cpu_control?> = <?$timer:timer:v_control?>;
}
